// Part of the stand-in for Telerik UI for Blazor: buttons, loader, cards, icons, tooltip, root, drawer.
namespace Telerik.Blazor.Components;

public abstract class ButtonBase : ComponentBase
{
    [Parameter] public string? Class { get; set; }
    [Parameter] public string? Title { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public object? Icon { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    [Parameter] public string? ThemeColor { get; set; }
    /// <summary>
    /// ThemeColor and FillMode are accepted but never rendered, so every button gets only the
    /// k-button class and Class, unlike Telerik, which adds theme and fill-mode classes from them.
    /// </summary>
    [Parameter] public string? FillMode { get; set; }
    protected virtual ButtonType Kind => ButtonType.Button;
    protected abstract Task Click(MouseEventArgs e);

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "button");
        b.AddAttribute(1, "type", Kind.ToString().ToLowerInvariant());
        b.AddAttribute(2, "class", ("k-button " + Class).Trim());
        b.AddAttribute(3, "title", Title);
        b.AddAttribute(4, "disabled", !Enabled);
        b.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Click));
        if (Icon is ISvgIcon i) b.AddMarkupContent(6, Util.Svg(i, null));
        b.AddContent(7, ChildContent);
        b.CloseElement();
    }
}

public class TelerikButton : ButtonBase
{
    [Parameter] public ButtonType ButtonType { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }
    protected override ButtonType Kind => ButtonType;
    protected override Task Click(MouseEventArgs e) => OnClick.InvokeAsync(e);
}

public class GridCommandButton : ButtonBase
{
    [Parameter] public string? Command { get; set; }
    [Parameter] public EventCallback<GridCommandEventArgs> OnClick { get; set; }
    [CascadingParameter] internal IGrid? Grid { get; set; }

    protected override async Task Click(MouseEventArgs e)
    {
        await OnClick.InvokeAsync(new GridCommandEventArgs());
        await Task.Yield();
        if (Grid != null) await Grid.ExportAsync(Command);
    }
}

public class TelerikLoader : ComponentBase
{
    [Parameter] public bool Visible { get; set; } = true;
    [Parameter] public string? Size { get; set; }
    [Parameter] public string? ThemeColor { get; set; }
    [Parameter] public LoaderType Type { get; set; }

    /// <summary>
    /// Size, ThemeColor and Type are ignored, so one plain loader span is shown for all settings,
    /// while Telerik renders sized, colored loader variants from them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        if (Visible) b.AddMarkupContent(0, "<span class=\"k-loader\"></span>");
    }
}

public abstract class CardPart : ComponentBase
{
    [Parameter] public string? Class { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }
    protected abstract string Css { get; }
    protected virtual string? Style => null;

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.Open(0, "div", (Css + " " + Class).Trim());
        b.AddAttribute(2, "style", Style);
        b.AddContent(3, ChildContent);
        b.CloseElement();
    }
}

public class TelerikCard : CardPart
{
    [Parameter] public string? Width { get; set; }
    protected override string Css => "k-card";
    protected override string? Style => Width == null ? null : "width:" + Width;
}

public class CardBody : CardPart { protected override string Css => "k-card-body"; }
public class CardTitle : CardPart { protected override string Css => "k-card-title"; }
public class CardSubTitle : CardPart { protected override string Css => "k-card-subtitle"; }
public class CardActions : CardPart { protected override string Css => "k-card-actions"; }

public class CardImage : ComponentBase
{
    [Parameter] public string? Class { get; set; }
    [Parameter] public string? Src { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.Open(0, "img", ("k-card-image " + Class).Trim());
        b.AddAttribute(2, "src", Src);
        b.CloseElement();
    }
}

public class TelerikSvgIcon : ComponentBase
{
    [Parameter] public ISvgIcon? Icon { get; set; }
    [Parameter] public string? Size { get; set; }
    [Parameter] public string? Class { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        if (Icon != null) b.AddMarkupContent(0, Util.Svg(Icon, Class));
    }
}

/// <summary>
/// The tooltip renders nothing in this stub, while Telerik shows tooltips for the elements matching
/// TargetSelector.
/// </summary>
public class TelerikTooltip : ComponentBase
{
    [Parameter] public string? TargetSelector { get; set; }
}

public class TelerikRootComponent : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }
    protected override void BuildRenderTree(RenderTreeBuilder b) => b.AddContent(0, ChildContent);
}

public class TelerikDrawer<TItem> : ComponentBase
{
    [Parameter] public IEnumerable<TItem>? Data { get; set; }
    [Parameter] public RenderFragment<TItem>? ItemTemplate { get; set; }
    [Parameter] public TItem? SelectedItem { get; set; }
    [Parameter] public EventCallback<TItem> SelectedItemChanged { get; set; }
    [Parameter] public bool Expanded { get; set; }
    [Parameter] public EventCallback<bool> ExpandedChanged { get; set; }
    /// <summary>
    /// Mode is ignored, so push and overlay drawers render alike here, unlike Telerik, where it
    /// changes how the drawer sits beside the content.
    /// </summary>
    [Parameter] public DrawerMode Mode { get; set; }
    [Parameter] public RenderFragment? DrawerContent { get; set; }
    bool _init, _expanded, _last;

    protected override void OnParametersSet()
    {
        if (_init && Expanded == _last) return;
        _init = true;
        _expanded = _last = Expanded;
    }

    public async Task ToggleAsync()
    {
        _expanded = !_expanded;
        await ExpandedChanged.InvokeAsync(_expanded);
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.Open(0, "div", "k-drawer-container");
        if (_expanded)
        {
            b.Open(2, "ul", "k-drawer-items");
            foreach (var item in Data ?? Enumerable.Empty<TItem>())
            {
                b.Open(4, "li", Equals(item, SelectedItem) ? "k-drawer-item k-selected" : "k-drawer-item");
                b.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectedItemChanged.InvokeAsync(item)));
                if (ItemTemplate != null) b.AddContent(7, ItemTemplate(item));
                b.CloseElement();
            }
            b.CloseElement();
        }
        b.Open(8, "div", "k-drawer-content");
        b.AddContent(10, DrawerContent);
        b.CloseElement();
        b.CloseElement();
    }
}
