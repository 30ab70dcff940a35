// Stands in for the parts of the SourceGrid and DevAge libraries that the callers only import with
// a `using` and never name: one empty marker type per namespace, so the imports resolve.
namespace SourceGrid.Cells.Real { public static class RealCells { } }
namespace SourceGrid.Cells.Views { public static class CellViews { } }
namespace SourceGrid.Cells.Controllers { public static class CellControllers { } }
namespace SourceGrid.Cells.Models { public static class CellModels { } }
namespace SourceGrid.Conditions { public static class CellConditions { } }
namespace DevAge.Drawing { public static class DevAgeDrawing { } }
namespace DevAge.Windows.Forms { public static class DevAgeForms { } }
