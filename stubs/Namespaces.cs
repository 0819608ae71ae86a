// Stand-ins for namespaces that src only imports with `using` and takes nothing from: those of outside
// packages (MiniJSON, FluffyUnderware.DevTools.Extensions, Facebook.Unity.Example, Stores) and the game's
// own GAMEENUM and GameManager (GamePopup/PopupController.cs). They stay empty: src has its own string
// extensions (IsNullOrEmpty...), which a filled Fluffy namespace would make ambiguous.
namespace MiniJSON { }
namespace FluffyUnderware.DevTools.Extensions { }
namespace Facebook.Unity.Example { }
namespace Stores { }
namespace GAMEENUM { }
namespace GameManager { }
