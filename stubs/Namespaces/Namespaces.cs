// Stand-in for a namespace the game imports but uses nothing from (HeavyDutyInspector, the inspector
// attributes): one placeholder type so that the using directives resolve.
namespace HeavyDutyInspector { internal class Placeholder { } }
