using UnityEngine;
using Gunplay.Game;
using EvtaRio.Library;
using Gunplay.Feature;
using TrueSync;

namespace Gunplay.Character
{
    /* 旗幟狀態控制器 BannerStateController */
    public class BannerStateController : BasedStateController
    {

    }
}
