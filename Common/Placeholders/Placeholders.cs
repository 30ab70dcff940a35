// Namespaces the programs only name in a `using` and take no type from: one empty type each, so that
// those lines compile. (SourceGrid.* and DevAge.* have theirs in stubs/SourceGrid.)
namespace MonCon { public static class MonConPlaceholder { } }
namespace OPCLib { public static class OPCLibPlaceholder { } }
namespace GraphLib { public static class GraphLibPlaceholder { } }
namespace FBDLib { public static class FBDLibPlaceholder { } }
namespace toolboxdll { public static class ToolboxdllPlaceholder { } }
namespace PhysicalMeasurement { public static class PhysicalMeasurementPlaceholder { } }
namespace DeviceManagedll { public static class DeviceManagedllPlaceholder { } }
namespace loader { public static class LoaderPlaceholder { } }
namespace OPCService { public static class OPCServicePlaceholder { } }
namespace Library.Components { public static class ComponentsPlaceholder { } }
