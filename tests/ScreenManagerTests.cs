/*
 * Drives AthenaIIService against a local DeviceServer whose port is handed to the service through
 * the static AthenaIIData. Each completion event puts one value into a blocking collection, and
 * the test waits up to five seconds per call for it. Because service events and data are static,
 * the xunit "Device" collection keeps this class from running alongside others in that collection.
 * The finally block detaches every handler, calls Clear and stops the device.
 */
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
    /// The screen page's scene and cruise jobs, from the service call over the device stand-in to the event the page's view model handles.
    /// </summary>
    [Collection("Device")]
    public class ScreenManagerTests
    {
        [Fact]
        public void SceneAndCruiseEditsAreSentToTheDeviceAndUpdateTheirLists()
        {
            DeviceServer device = new DeviceServer();
            AthenaIIData.Host = "127.0.0.1";
            // Start(0) returns the port in use, which becomes the service's Port before Init runs.
            AthenaIIData.Port = device.Start(0).ToString();
            // IsLogout is reset before Init.
            AthenaIIService.IsLogout = false;
            AthenaIIService.Init(ApplicationType.AthenaIIApp);
            // Events may fire on other threads, so the blocking collection hands each result to
            // the test thread.
            BlockingCollection<object> results = new BlockingCollection<object>();
            // Each handler records a different argument: rename records the success flag, delete
            // the ID, save the error message and cruise edit the cruise object.
            OperateComplate renamed = (isSuccess, scene, errMsg) => results.Add(isSuccess);
            OperateComplate deleted = (isSuccess, sceneID, errMsg) => results.Add(sceneID);
            AthenaIIService.OnRenameSceneInfoComplate += renamed;
            AthenaIIService.OnDeleteSceneInfoComplate += deleted;
            OperateComplate saved = (isSuccess, scene, errMsg) => results.Add(errMsg);
            AthenaIIService.OnSaveSceneInfoComplate += saved;
            OperateComplate edited = (isSuccess, cruise, errMsg) => results.Add(cruise);
            AthenaIIService.OnEditCruiseInfoComplate += edited;
            try
            {
                SceneInfo scene = new SceneInfo() { ID = 5, ScreenID = 1, Name = "Old" };
                // The scene must already be in the mapping so rename can update it and delete can
                // remove it.
                AthenaIIData.SceneIDSceneInfoMapping[5] = scene;

                AthenaIIService.EditSceneInfo(scene, EditDeviceType.Rename, "New");
                Assert.True(results.TryTake(out object result, 5000), "no rename result");
                Assert.Equal(true, result);
                // A successful rename also changes the name stored in the mapping entry for ID 5.
                Assert.Equal("New", AthenaIIData.SceneIDSceneInfoMapping[5].Name);

                // The Apollo page's save reply reaches the event its dialog and page wait on.
                AthenaIIService.SaveApolloSceneInfo(scene, true);
                Assert.True(results.TryTake(out result, 5000), "no Apollo save result");
                // The save handler records errMsg, and the reply for this save is expected to put
                // "override" there.
                Assert.Equal("override", result);

                AthenaIIService.EditSceneInfo(scene, EditDeviceType.Delete, null);
                Assert.True(results.TryTake(out result, 5000), "no delete result");
                // The delete event reports the removed scene's ID, 5.
                Assert.Equal(5, result);
                Assert.False(AthenaIIData.SceneIDSceneInfoMapping.ContainsKey(5));

                // Cruise 7 starts as "Old", so the checks below prove the edit replaced its data.
                AthenaIIData.CruiseIDCruiseInfoMapping[7] = new CruiseInfo() { ID = 7, ScreenID = 1, Name = "Old" };
                CruiseInfo cruise = new CruiseInfo() { ID = 7, ScreenID = 1, Name = "Tour", IsCycle = true };
                cruise.CruiseSceneList.Add(new CruiseSceneInfo() { ID = 1, StayTime = 10 });
                AthenaIIService.EditCruiseInfo(cruise);
                Assert.True(results.TryTake(out result, 5000), "no cruise edit result");
                // The event hands back the same CruiseInfo instance that was passed to
                // EditCruiseInfo.
                Assert.Same(cruise, result);
                CruiseInfo stored = AthenaIIData.CruiseIDCruiseInfoMapping[7];
                // Name, cycle flag and the first scene's stay time are read from the mapping after
                // the edit.
                Assert.Equal(("Tour", true, 10), (stored.Name, stored.IsCycle, stored.CruiseSceneList[0].StayTime));
            }
            finally
            {
                // The events are static, so handlers left attached would keep adding to this
                // test's collection when other tests raise them.
                AthenaIIService.OnRenameSceneInfoComplate -= renamed;
                AthenaIIService.OnDeleteSceneInfoComplate -= deleted;
                AthenaIIService.OnSaveSceneInfoComplate -= saved;
                AthenaIIService.OnEditCruiseInfoComplate -= edited;
                // Clear runs before Stop, so the service is reset while the device is still
                // listening.
                AthenaIIService.Clear();
                device.Stop();
            }
        }
    }
}
