// Namespaces that first-commit files name in a using directive but take nothing from; each is declared empty so the directive compiles.
// RaceDll: the game's helper library; its classes (RaceDebug, StringHelper, JsonHelper, ...) are in the global namespace here.
namespace RaceDll { }
// race.cfg: named in PanelMonthCard.cs and PanelNoticeTips.cs.
namespace race.cfg { }
// core: named in UIPanelStateManager.cs.
namespace core { }
// DG.Tweening: the DOTween plug-in, named in PanelShop.cs and PanelRank.cs.
namespace DG.Tweening { }
// PathologicalGames: the PoolManager plug-in, named in AutoDialogManager.cs.
namespace PathologicalGames { }
// UnityEngine.SocialPlatforms: named in UserAddition.cs.
namespace UnityEngine.SocialPlatforms { }
