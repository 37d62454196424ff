/*
 * Keys of the sectioned text file, each named after the XML element its value fills;
 * ExchangedDocumentConfigFile matches trimmed keys against them.
 */
namespace EvdeVex.Connection
{
    class ConfigParameterKeys
    {
        /// <summary>
        /// DE_LENGTH and DE_HEIGHT set a screen's width and height; the other keys fill its timing
        /// item.
        /// </summary>
        public const string dis_act_hsize = @"DE_LENGTH";
        public const string dis_act_vsize = @"DE_HEIGHT";
        public const string dis_tpix = @"PIXELREATE";
        public const string dis_tline = @"LINERATE";
        public const string dis_hwidth = @"HSYNCWIDTH";
        public const string dis_vwidth = @"VSYNCWIDTH";
        public const string dis_hpol = @"HPOLARITY";
        public const string dis_vpol = @"VPOLARITY";
        public const string dis_act_vpos = @"DE_TOP";
        public const string dis_act_hpos = @"DE_LEFT";
        public const string dis_freq = @"REFRESHRATE";

        public ConfigParameterKeys()
        {
        }
    }
}
