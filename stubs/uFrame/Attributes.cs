// Stand-in for the uFrame MVVM framework: the designer's inspector attributes (metadata only) and the namespaces the game imports.
using System;

[AttributeUsage(AttributeTargets.Class)]
public class DiagramInfo : Attribute
{
    public DiagramInfo(string diagramName) { DiagramName = diagramName; }
    public string DiagramName { get; private set; }
}

[AttributeUsage(AttributeTargets.Field)]
public class UFGroup : Attribute
{
    public UFGroup(string name) { Name = name; }
    public string Name { get; private set; }
}

[AttributeUsage(AttributeTargets.Field)]
public class UFToggleGroup : Attribute
{
    public UFToggleGroup(string name) { Name = name; }
    public string Name { get; private set; }
}

[AttributeUsage(AttributeTargets.Field)]
public class UFRequireInstanceMethod : Attribute
{
    public UFRequireInstanceMethod(string methodName) { MethodName = methodName; }
    public string MethodName { get; private set; }
}

namespace Invert.Core.GraphDesigner { internal static class GraphDesignerNamespace { } }
namespace Invert.IOC { internal static class IocNamespace { } }
namespace Invert.Data { internal static class DataNamespace { } }
namespace Invert.MVVM { internal static class MvvmNamespace { } }
namespace Invert.Common { internal static class CommonNamespace { } }
