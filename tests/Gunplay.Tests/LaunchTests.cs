using EvtaRio.Library;
using Gunplay.Data;
using UnityEngine;
using Xunit;

namespace Gunplay.Tests
{
    public class LaunchTests : GameRun
    {
        [Fact]
        public void FirstSceneSetsEmulatorModeAndLoadsSettings()
        {
            Start();

            Assert.True(DynamicDataLoader.IsLoadDone);
            Assert.True(LocalizationManager.Instance.HasData());
            Assert.Equal(30, Application.targetFrameRate);
        }
    }
}
