// Stand-in for namespaces the game imports but uses nothing from (HeavyDutyInspector, PowerUnit,
// Stores, INK): one placeholder type each so that the using directives resolve.
namespace HeavyDutyInspector { internal class Placeholder { } }
namespace PowerUnit { internal class Placeholder { } }
namespace Stores { internal class Placeholder { } }
namespace INK { public class UIButton { } }
