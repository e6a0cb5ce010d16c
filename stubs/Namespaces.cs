// Stand-in for namespaces the project names only in `using` (DOTween, Demobyte, MisaVik's state machine, SimpleDebug and some of UnityEngine's): each holds one internal placeholder, since a namespace with no type cannot be imported from another assembly.
namespace DG.Tweening { internal static class UsingPlaceholder { } }
namespace Demobyte { internal static class UsingPlaceholder { } }
namespace MisaVikStateMachine { internal static class UsingPlaceholder { } }
namespace SimpleDebug { internal static class UsingPlaceholder { } }
namespace UnityEngine.AI { internal static class UsingPlaceholder { } }
namespace UnityEngine.Diagnostics { internal static class UsingPlaceholder { } }
namespace UnityEngine.EventSystems { internal static class UsingPlaceholder { } }
namespace UnityEngine.Events { internal static class UsingPlaceholder { } }
namespace UnityEngine.Networking { internal static class UsingPlaceholder { } }
namespace UnityEngine.UIElements { internal static class UsingPlaceholder { } }
