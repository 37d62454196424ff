/*
 * Plain record for one panel: its ID, name, normal, over, selected and content image paths, a
 * header flag, and ItemList of its widgets, which starts empty.
 */
using System.Collections.Generic;

namespace Valtano.Utilitys.CentralConfigurationTool.Models
{
    public class PanelListInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }        
        public string NormalImagePath { get; set; }
        public string OverImagePath { get; set; }
        public string SelectedImagePath { get; set; }
        public string ContentBackPath { get; set; }
        public bool IsShowHeader { get; set; }

        public List<CentralWidgetInfo> ItemList = new List<CentralWidgetInfo>();

    }
}
