// Part of the stand-in for Telerik UI for Blazor: grid, its columns, pager settings and exports.
namespace Telerik.Blazor.Components;

internal interface IGrid
{
    void Register(GridPart part);
    void Unregister(GridPart part);
    void Refresh();
    Task ExportAsync(string? command);
}

public abstract class GridPart : ComponentBase, IDisposable
{
    [CascadingParameter] internal IGrid? Grid { get; set; }
    object? _sig = new();
    protected virtual object? Sig => null;

    protected override void OnInitialized() => Grid?.Register(this);

    protected override void OnParametersSet()
    {
        var s = Sig;
        if (Equals(s, _sig)) return;
        _sig = s;
        Grid?.Refresh();
    }

    public void Dispose() => Grid?.Unregister(this);
}

public class GridColumn : GridPart
{
    [Parameter] public string? Field { get; set; }
    [Parameter] public string? Title { get; set; }
    [Parameter] public bool? Visible { get; set; }
    /// <summary>
    /// Width is not applied to the rendered column, only copied into CSV export columns, unlike
    /// Telerik, which sizes the column from it.
    /// </summary>
    [Parameter] public string? Width { get; set; }
    [Parameter] public bool Editable { get; set; } = true;
    [Parameter] public RenderFragment<object>? Template { get; set; }
    [Parameter] public RenderFragment? HeaderTemplate { get; set; }
    protected override object? Sig => (Field, Title, Visible, HeaderTemplate == null);
}

public class GridPagerSettings : GridPart
{
    /// <summary>
    /// InputType and ButtonCount are ignored. The pager shows only Previous and Next buttons and a
    /// page-of-pages label instead of Telerik's numbered page buttons.
    /// </summary>
    [Parameter] public PagerInputType InputType { get; set; }
    [Parameter] public List<int?>? PageSizes { get; set; }
    [Parameter] public int ButtonCount { get; set; }
    protected override object? Sig => PageSizes == null ? null : string.Join(",", PageSizes);
}

public class GridCsvExport : GridPart
{
    [Parameter] public string? FileName { get; set; }
    [Parameter] public EventCallback<GridBeforeCsvExportEventArgs> OnBeforeExport { get; set; }
    [Parameter] public EventCallback<GridAfterCsvExportEventArgs> OnAfterExport { get; set; }
    /// <summary>
    /// AllPages is ignored here and in GridExcelExport, so exports always hold every filtered and
    /// sorted row. Telerik exports only the current page unless AllPages is true.
    /// </summary>
    [Parameter] public bool AllPages { get; set; }
}

public class GridExcelExport : GridPart
{
    [Parameter] public string? FileName { get; set; }
    [Parameter] public bool AllPages { get; set; }
}

public class TelerikGrid<TItem> : ComponentBase, IGrid
{
    [Inject] IJSRuntime JS { get; set; }
    [Parameter] public IEnumerable<TItem>? Data { get; set; }
    [Parameter] public IEnumerable<TItem>? SelectedItems { get; set; }
    [Parameter] public EventCallback<IEnumerable<TItem>> SelectedItemsChanged { get; set; }
    [Parameter] public GridSelectionMode SelectionMode { get; set; }
    [Parameter] public EventCallback<GridStateEventArgs<TItem>> OnStateInit { get; set; }
    [Parameter] public bool Pageable { get; set; }
    [Parameter] public int Page { get; set; } = 1;
    [Parameter] public EventCallback<int> PageChanged { get; set; }
    [Parameter] public int PageSize { get; set; } = 10;
    [Parameter] public EventCallback<int> PageSizeChanged { get; set; }
    [Parameter] public RenderFragment? GridSettings { get; set; }
    [Parameter] public RenderFragment? GridColumns { get; set; }
    [Parameter] public RenderFragment? GridToolBarTemplate { get; set; }
    [Parameter] public RenderFragment? GridExport { get; set; }
    /// <summary>
    /// EditMode, ScrollMode, Groupable, Resizable, Reorderable, Width and Height are accepted but
    /// have no effect in this stub, unlike Telerik, where they enable editing, scrolling modes,
    /// grouping, column resizing and reordering, and set the grid size.
    /// </summary>
    [Parameter] public GridEditMode EditMode { get; set; }
    [Parameter] public GridFilterMode FilterMode { get; set; }
    [Parameter] public GridScrollMode ScrollMode { get; set; }
    [Parameter] public SortMode SortMode { get; set; }
    [Parameter] public bool Sortable { get; set; }
    [Parameter] public bool Groupable { get; set; }
    [Parameter] public bool Resizable { get; set; }
    [Parameter] public bool Reorderable { get; set; }
    [Parameter] public string? Width { get; set; }
    [Parameter] public string? Height { get; set; }

    readonly List<GridColumn> _cols = new();
    GridPagerSettings? _pager;
    GridCsvExport? _csv;
    GridExcelExport? _xls;
    List<SortDescriptor> _sorts = new();
    readonly Dictionary<string, string> _filters = new();
    int _page = 1, _size = 10, _lastPage, _lastSize;
    IEnumerable<TItem> _sel = Array.Empty<TItem>();
    IEnumerable<TItem>? _lastSel;

    void IGrid.Register(GridPart p)
    {
        switch (p)
        {
            case GridColumn c: _cols.Add(c); break;
            case GridPagerSettings s: _pager = s; break;
            case GridCsvExport c: _csv = c; break;
            case GridExcelExport x: _xls = x; break;
        }
    }

    void IGrid.Unregister(GridPart p) => _cols.Remove((p as GridColumn)!);
    void IGrid.Refresh() => StateHasChanged();

    protected override async Task OnInitializedAsync()
    {
        var args = new GridStateEventArgs<TItem>();
        await OnStateInit.InvokeAsync(args);
        _sorts = args.GridState?.SortDescriptors?.ToList() ?? new();
    }

    protected override void OnParametersSet()
    {
        if (Page != _lastPage) _page = _lastPage = Page;
        if (PageSize != _lastSize) _size = _lastSize = PageSize;
        if (!ReferenceEquals(SelectedItems, _lastSel)) _sel = (_lastSel = SelectedItems) ?? Array.Empty<TItem>();
    }

    List<TItem> Rows()
    {
        var data = (Data ?? Enumerable.Empty<TItem>())
            .Where(x => _filters.All(f => Util.Str(Util.Get(x, f.Key)).Contains(f.Value, StringComparison.OrdinalIgnoreCase)));
        IOrderedEnumerable<TItem>? o = null;
        var cmp = Comparer<object?>.Default;
        foreach (var s in _sorts)
        {
            Func<TItem, object?> key = x => Util.Get(x, s.Member);
            var desc = s.SortDirection == ListSortDirection.Descending;
            o = o == null
                ? (desc ? data.OrderByDescending(key, cmp) : data.OrderBy(key, cmp))
                : (desc ? o.ThenByDescending(key, cmp) : o.ThenBy(key, cmp));
        }
        return (o ?? data).ToList();
    }

    List<GridColumn> Visible() => _cols.Where(c => c.Visible != false).ToList();

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenComponent<CascadingValue<IGrid>>(0);
        b.AddAttribute(1, "Value", (IGrid)this);
        b.AddAttribute(2, "IsFixed", true);
        b.AddAttribute(3, "ChildContent", (RenderFragment)Body);
        b.CloseComponent();
    }

    void Body(RenderTreeBuilder b)
    {
        var rows = Rows();
        var cols = Visible();
        var size = Math.Max(1, _size);
        var pages = Math.Max(1, (rows.Count + size - 1) / size);
        var page = Math.Clamp(_page, 1, pages);
        b.Open(0, "div", "k-grid");
        b.AddContent(2, GridSettings);
        b.AddContent(3, GridColumns);
        b.AddContent(4, GridExport);
        if (GridToolBarTemplate != null)
        {
            b.Open(5, "div", "k-toolbar k-grid-toolbar");
            b.AddContent(7, GridToolBarTemplate);
            b.CloseElement();
        }
        b.Open(8, "table", "k-grid-table");
        b.OpenElement(10, "thead");
        b.OpenElement(11, "tr");
        foreach (var c in cols)
        {
            var field = c.Field;
            var dir = _sorts.FirstOrDefault(s => s.Member == field)?.SortDirection;
            b.OpenElement(12, "th");
            if (Sortable && !string.IsNullOrEmpty(field))
                b.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Sort(field)));
            if (c.HeaderTemplate != null) b.AddContent(14, c.HeaderTemplate);
            else b.AddContent(15, c.Title ?? c.Field);
            if (dir != null) b.AddMarkupContent(16, Util.Svg(dir == ListSortDirection.Ascending ? SortAsc : SortDesc, "k-sort-icon"));
            b.CloseElement();
        }
        b.CloseElement();
        if (FilterMode != GridFilterMode.None)
        {
            b.Open(17, "tr", "k-filter-row");
            foreach (var c in cols)
            {
                var field = c.Field;
                b.OpenElement(19, "td");
                if (!string.IsNullOrEmpty(field))
                {
                    b.Open(20, "input", "k-input k-textbox");
                    b.AddAttribute(22, "value", _filters.GetValueOrDefault(field, ""));
                    b.AddAttribute(23, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Filter(field, e.Value?.ToString())));
                    b.CloseElement();
                }
                b.CloseElement();
            }
            b.CloseElement();
        }
        b.CloseElement();
        b.OpenElement(25, "tbody");
        foreach (var item in Pageable ? rows.Skip((page - 1) * size).Take(size) : rows)
        {
            b.Open(26, "tr", _sel.Contains(item) ? "k-master-row k-selected" : "k-master-row");
            if (SelectionMode != GridSelectionMode.None)
                b.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Select(item)));
            foreach (var c in cols)
            {
                b.OpenElement(29, "td");
                if (c.Template != null) b.AddContent(30, c.Template(item!));
                else b.AddContent(31, Util.Str(Util.Get(item, c.Field)));
                b.CloseElement();
            }
            b.CloseElement();
        }
        b.CloseElement();
        b.CloseElement();
        if (Pageable)
        {
            b.Open(32, "div", "k-pager");
            b.Button(34, "k-pager-prev", "Previous", page <= 1, EventCallback.Factory.Create<MouseEventArgs>(this, () => SetPage(page - 1)));
            b.Text(35, "span", "k-pager-info", $"page {page} of {pages}");
            b.Button(36, "k-pager-next", "Next", page >= pages, EventCallback.Factory.Create<MouseEventArgs>(this, () => SetPage(page + 1)));
            if (_pager?.PageSizes is { Count: > 0 } sizes)
                Util.Select(b, 37, this, null, "k-pager-sizes", false, Util.Str(_size),
                    sizes.Select(s => (s == null ? "all" : Util.Str(s), s == null ? "All" : Util.Str(s))),
                    e => SetSize(e.Value?.ToString() == "all" ? rows.Count : Util.To<int>(e.Value?.ToString())));
            b.CloseElement();
        }
        b.CloseElement();
    }

    async Task SetPage(int p)
    {
        _page = p;
        await PageChanged.InvokeAsync(p);
    }

    async Task SetSize(int s)
    {
        _size = Math.Max(1, s);
        await PageSizeChanged.InvokeAsync(_size);
        if (_page != 1) await SetPage(1);
    }

    void Sort(string field)
    {
        var s = _sorts.FirstOrDefault(x => x.Member == field);
        if (SortMode == SortMode.Single) _sorts.RemoveAll(x => x != s);
        if (s == null) _sorts.Add(new SortDescriptor { Member = field, SortDirection = ListSortDirection.Ascending });
        else if (s.SortDirection == ListSortDirection.Ascending) s.SortDirection = ListSortDirection.Descending;
        else _sorts.Remove(s);
    }

    /// <summary>
    /// Each field is filtered as text by case-insensitive containment, with no choice of operator,
    /// whereas Telerik's filter row offers typed editors and filter operators.
    /// </summary>
    async Task Filter(string field, string? text)
    {
        if (string.IsNullOrEmpty(text)) _filters.Remove(field);
        else _filters[field] = text;
        if (_page != 1) await SetPage(1);
    }

    /// <summary>
    /// Each click selects only the clicked row, even when SelectionMode allows several, unlike
    /// Telerik's multiple selection mode.
    /// </summary>
    async Task Select(TItem item)
    {
        _sel = new List<TItem> { item };
        await SelectedItemsChanged.InvokeAsync(_sel);
    }

    async Task IGrid.ExportAsync(string? command)
    {
        var cols = Visible().Where(c => !string.IsNullOrEmpty(c.Field))
            .Select(c => new GridCsvExportColumn { Field = c.Field!, Title = c.Title ?? c.Field!, Width = c.Width }).ToList();
        var rows = Rows().Cast<object>().ToList();
        if (command == "CsvExport")
        {
            var name = (_csv?.FileName ?? "Grid") + ".csv";
            var a = new GridBeforeCsvExportEventArgs { Columns = cols, Data = rows };
            if (_csv != null) await _csv.OnBeforeExport.InvokeAsync(a);
            if (a.IsCancelled) return;
            var lines = a.Data.Select(r => string.Join(",", a.Columns.Select(c => Quote(Util.Str(Util.Get(r, c.Field))))))
                .Prepend(string.Join(",", a.Columns.Select(c => Quote(c.Title))));
            var bytes = Encoding.UTF8.GetBytes(string.Join("\r\n", lines));
            var ms = new MemoryStream();
            ms.Write(bytes);
            ms.Position = 0;
            if (_csv != null) await _csv.OnAfterExport.InvokeAsync(new GridAfterCsvExportEventArgs { Stream = ms });
            await Save(name, bytes);
        }
        else if (command == "ExcelExport")
        {
            var sheet = rows.Select(r =>
            {
                IDictionary<string, object> d = new Dictionary<string, object>();
                foreach (var c in cols) d[c.Title] = Util.Get(r, c.Field)!;
                return d;
            }).ToList();
            var ms = new MemoryStream();
            ms.SaveAs(sheet);
            await Save((_xls?.FileName ?? "Grid") + ".xlsx", ms.ToArray());
        }
    }

    static readonly SvgIcon SortAsc = new() { Name = "sort-asc-small", Content = "<path d=\"M256 128 96 352h320z\"/>" };
    static readonly SvgIcon SortDesc = new() { Name = "sort-desc-small", Content = "<path d=\"M256 384 96 160h320z\"/>" };

    static string Quote(string? s) =>
        s == null ? "" : s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";

    Task Save(string fileName, byte[] bytes) => JS.InvokeVoidAsync("telerikBlazor.saveFile", fileName, bytes).AsTask();
}
