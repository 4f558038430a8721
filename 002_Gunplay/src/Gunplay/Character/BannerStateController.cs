using UnityEngine;
using Gunplay.Game;
using EvtaRio.Library;
using Gunplay.Net.Message;
using Gunplay.Feature;
using TrueSync;
using Gunplay.DynamicAssets;

namespace Gunplay.Character
{
    /* 旗幟狀態控制器 BannerStateController */
    public class BannerStateController : BasedStateController
    {

    }
}
