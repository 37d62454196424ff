using System.Collections.Concurrent;
using Device;
using EvdeVex.Common.DefineKeys;
using EvdeVex.Common.Models;
using EvdeVex.Core.Datas;
using EvdeVex.Core.Services;
using EvdeVex.Core.Utilitys;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The screen page's scene jobs, from the service call over the device stand-in to the event the page's view model handles.
    /// </summary>
    [Collection("Device")]
    public class ScreenManagerTests
    {
        [Fact]
        public void SceneRenameAndDeleteAreSentToTheDeviceAndUpdateTheSceneList()
        {
            DeviceServer device = new DeviceServer();
            AthenaIIData.Host = "127.0.0.1";
            AthenaIIData.Port = device.Start(0).ToString();
            AthenaIIService.IsLogout = false;
            AthenaIIService.Init(ApplicationType.AthenaIIApp);
            BlockingCollection<object> results = new BlockingCollection<object>();
            OperateComplate renamed = (isSuccess, scene, errMsg) => results.Add(isSuccess);
            OperateComplate deleted = (isSuccess, sceneID, errMsg) => results.Add(sceneID);
            AthenaIIService.OnRenameSceneInfoComplate += renamed;
            AthenaIIService.OnDeleteSceneInfoComplate += deleted;
            try
            {
                SceneInfo scene = new SceneInfo() { ID = 5, ScreenID = 1, Name = "Old" };
                AthenaIIData.SceneIDSceneInfoMapping[5] = scene;

                AthenaIIService.EditSceneInfo(scene, EditDeviceType.Rename, "New");
                Assert.True(results.TryTake(out object result, 5000), "no rename result");
                Assert.Equal(true, result);
                Assert.Equal("New", AthenaIIData.SceneIDSceneInfoMapping[5].Name);

                AthenaIIService.EditSceneInfo(scene, EditDeviceType.Delete, null);
                Assert.True(results.TryTake(out result, 5000), "no delete result");
                Assert.Equal(5, result);
                Assert.False(AthenaIIData.SceneIDSceneInfoMapping.ContainsKey(5));
            }
            finally
            {
                AthenaIIService.OnRenameSceneInfoComplate -= renamed;
                AthenaIIService.OnDeleteSceneInfoComplate -= deleted;
                AthenaIIService.Clear();
                device.Stop();
            }
        }
    }
}
