// Stand-in: namespaces that the scripts import and never use. Compiled into Game by src/Game.csproj.
namespace ControlFreak2 { }
namespace GoogleMobileAds.Api { }
namespace UnityEngine.Networking { }
namespace DG.Tweening.Core.Enums { }
