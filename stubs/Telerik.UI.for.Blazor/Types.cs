// Part of the stand-in for Telerik UI for Blazor: enums, event args, icons, service registration.
namespace Telerik.Blazor
{
    public enum StringFilterOperator { StartsWith, Contains }
    public enum SortMode { Single, Multiple }
    /// <summary>
    /// Only None exists in this stub, while the library also offers inline, in-cell and popup
    /// editing.
    /// </summary>
    public enum GridEditMode { None }
    public enum GridFilterMode { None, FilterRow, FilterMenu }
    public enum GridScrollMode { None, Scrollable }
    public enum GridSelectionMode { None, Single, Multiple }
    public enum PagerInputType { Buttons, Input }
    public enum ButtonType { Button, Submit, Reset }
    public enum EditorEditMode { Iframe, Div }
    public enum DrawerMode { Overlay, Push }
}

namespace Telerik.DataSource
{
    public enum ListSortDirection { Ascending, Descending }
    public class SortDescriptor { public string Member { get; set; } public ListSortDirection SortDirection { get; set; } }
}

namespace Telerik.SvgIcons
{
    public interface ISvgIcon { string Name { get; } string Content { get; } }

    public class SvgIcon : ISvgIcon
    {
        public string Name { get; set; } = "";
        public string Content { get; set; } = "";
        static SvgIcon I(string n, string d) => new() { Name = n, Content = $"<path d=\"{d}\"/>" };
        /// <summary>
        /// These path drawings are the stub's own and not the library's icon artwork, though the
        /// names match.
        /// </summary>
        public static readonly SvgIcon Envelop = I("envelop", "M32 96h448v320H32zm32 32v16l192 128 192-128v-16z");
        public static readonly SvgIcon FileExcel = I("file-excel", "M96 32h224l96 96v352H96zm64 192 64 96-64 96h48l40-64 40 64h48l-64-96 64-96h-48l-40 64-40-64z");
        public static readonly SvgIcon X = I("x", "M128 96 96 128l128 128-128 128 32 32 128-128 128 128 32-32-128-128 128-128-32-32-128 128z");
        public static readonly SvgIcon Check = I("check", "M64 288l32-32 96 96 224-224 32 32-256 256z");
        public static readonly SvgIcon Menu = I("menu", "M64 96h384v64H64zm0 128h384v64H64zm0 128h384v64H64z");
        public static readonly SvgIcon InfoCircle = I("info-circle", "M256 32a224 224 0 1 0 0 448 224 224 0 0 0 0-448zm-32 96h64v64h-64zm0 96h64v160h-64z");
        public static readonly SvgIcon Grid = I("grid", "M64 64h160v160H64zm224 0h160v160H288zM64 288h160v160H64zm224 0h160v160H288z");
    }
}

namespace Telerik.Blazor.Components.Editor
{
    /// <summary>
    /// Only three tool names, as strings, are given here, while the library's full tool set holds
    /// many more tools.
    /// </summary>
    public static class EditorToolSets { public static List<string> All { get; } = new() { "Bold", "Italic", "Underline" }; }
}

namespace Telerik.Blazor.Components
{
    public enum LoaderType { ConvergingSpinner, Pulsing, InfiniteSpinner }
    public enum UploadOperationType { Upload, Remove }
    /// <summary>
    /// Only sort descriptors are kept here, while the library's grid state also carries filters,
    /// paging and other settings.
    /// </summary>
    public class GridState<TItem> { public ICollection<SortDescriptor> SortDescriptors { get; set; } = new List<SortDescriptor>(); }
    public class GridStateEventArgs<TItem> { public GridState<TItem> GridState { get; set; } = new(); }
    public class GridCommandEventArgs { public object? Item { get; set; } }
    public class GridCsvExportColumn { public string Field { get; set; } public string Title { get; set; } public string? Width { get; set; } }
    public class GridAfterCsvExportEventArgs { public MemoryStream Stream { get; set; } }
    public class UploadFileInfo { public string Id { get; set; } public string Name { get; set; } public long Size { get; set; } public string Extension { get; set; } }
    public class UploadHttpRequest { public int Status { get; set; } public string StatusText { get; set; } = ""; public string ResponseText { get; set; } = ""; }

    public class GridBeforeCsvExportEventArgs
    {
        public List<GridCsvExportColumn> Columns { get; set; } = new();
        public IEnumerable<object> Data { get; set; } = new List<object>();
        public bool IsCancelled { get; set; }
    }

    public class UploadEventArgs
    {
        public List<UploadFileInfo> Files { get; set; } = new();
        public Dictionary<string, object> RequestHeaders { get; set; } = new();
        public Dictionary<string, object> RequestData { get; set; } = new();
        public bool IsCancelled { get; set; }
    }

    public class UploadSuccessEventArgs
    {
        public List<UploadFileInfo> Files { get; set; } = new();
        public UploadOperationType Operation { get; set; }
        public UploadHttpRequest Request { get; set; }
    }

    public class UploadErrorEventArgs
    {
        public List<UploadFileInfo> Files { get; set; } = new();
        public UploadOperationType Operation { get; set; }
        public UploadHttpRequest Request { get; set; }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class TelerikServiceCollectionExtensions
    {
        /// <summary>
        /// This only registers the named HTTP client that TelerikUpload sends with, while the
        /// library's own registration sets up its component services.
        /// </summary>
        public static IServiceCollection AddTelerikBlazor(this IServiceCollection services) =>
            services.AddHttpClient(Telerik.Blazor.Components.TelerikUpload.HttpClientName).Services;
    }
}
