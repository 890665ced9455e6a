// Part of the stand-in for Telerik UI for Blazor: selects, text inputs, editor, checkbox.
namespace Telerik.Blazor.Components;

internal static class Util
{
    internal static object? Get(object? o, string? field) =>
        o == null || string.IsNullOrEmpty(field) ? null : o.GetType().GetProperty(field)?.GetValue(o);

    internal static string Str(object? v) => Convert.ToString(v, CultureInfo.InvariantCulture) ?? "";

    internal static T To<T>(string? s)
    {
        if (string.IsNullOrEmpty(s)) return default!;
        var t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        return (T)Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    internal static string Svg(ISvgIcon i, string? cls) =>
        $"<svg class=\"k-svg-icon k-svg-i-{i.Name} {cls}\" viewBox=\"0 0 512 512\" width=\"16\" height=\"16\" aria-hidden=\"true\">{i.Content}</svg>";

    internal static void Open(this RenderTreeBuilder b, int seq, string tag, string? cls)
    {
        b.OpenElement(seq, tag);
        b.AddAttribute(seq + 1, "class", cls);
    }

    internal static void Text(this RenderTreeBuilder b, int seq, string tag, string cls, string? text)
    {
        b.OpenRegion(seq);
        b.Open(0, tag, cls);
        b.AddContent(2, text);
        b.CloseElement();
        b.CloseRegion();
    }

    internal static void Button(this RenderTreeBuilder b, int seq, string cls, string text, bool disabled, EventCallback<MouseEventArgs> click)
    {
        b.OpenRegion(seq);
        b.Open(0, "button", "k-button " + cls);
        b.AddAttribute(2, "type", "button");
        b.AddAttribute(3, "disabled", disabled);
        b.AddAttribute(4, "onclick", click);
        b.AddContent(5, text);
        b.CloseElement();
        b.CloseRegion();
    }

    internal static void Select(RenderTreeBuilder b, int seq, object owner, string? id, string cls, bool disabled,
        string current, IEnumerable<(string V, string T)> options, Func<ChangeEventArgs, Task> changed)
    {
        b.OpenRegion(seq);
        b.OpenElement(0, "select");
        b.AddAttribute(1, "id", id);
        b.AddAttribute(2, "class", cls);
        b.AddAttribute(3, "disabled", disabled);
        b.AddAttribute(4, "value", current);
        b.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(owner, changed));
        foreach (var (v, t) in options)
        {
            b.OpenElement(6, "option");
            b.AddAttribute(7, "value", v);
            b.AddAttribute(8, "selected", v == current);
            b.AddContent(9, t);
            b.CloseElement();
        }
        b.CloseElement();
        b.CloseRegion();
    }
}

public abstract class SelectBase<TItem, TValue> : ComponentBase
{
    [Parameter] public IEnumerable<TItem>? Data { get; set; }
    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>>? ValueExpression { get; set; }
    [Parameter] public EventCallback<object> OnChange { get; set; }
    [Parameter] public string? ValueField { get; set; }
    [Parameter] public string? TextField { get; set; }
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Placeholder { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public string? Width { get; set; }
    /// <summary>
    /// Filterable, FilterOperator, ShowClearButton, AllowCustom and Width are accepted but ignored
    /// in this stub, which renders a native select with no filtering, clear button or typed custom
    /// value, unlike the library's own popup components.
    /// </summary>
    [Parameter] public bool Filterable { get; set; }
    [Parameter] public bool ShowClearButton { get; set; }
    [Parameter] public StringFilterOperator FilterOperator { get; set; }
    [Parameter] public bool AllowCustom { get; set; }

    protected virtual string? EmptyText => Placeholder;
    bool _init;
    TValue _last;
    string _current = "";

    protected override void OnParametersSet()
    {
        if (_init && EqualityComparer<TValue>.Default.Equals(Value, _last)) return;
        _init = true;
        _last = Value;
        _current = Util.Str(Value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        var items = (Data ?? Enumerable.Empty<TItem>())
            .Select(i => (Util.Str(Util.Get(i, ValueField)), Util.Str(Util.Get(i, TextField))));
        Util.Select(b, 0, this, Id, "k-dropdownlist", !Enabled, _current, items.Prepend(("", EmptyText ?? "")), Changed);
    }

    async Task Changed(ChangeEventArgs e)
    {
        _current = e.Value?.ToString() ?? "";
        var v = Util.To<TValue>(_current);
        if (ValueChanged.HasDelegate) await ValueChanged.InvokeAsync(v);
        await OnChange.InvokeAsync(v);
    }
}

public class TelerikMultiColumnComboBox<TItem, TValue> : SelectBase<TItem, TValue>
{
    /// <summary>
    /// The columns fragment is never rendered here, so only TextField appears in each option,
    /// unlike the library, which lists the declared columns in its popup.
    /// </summary>
    [Parameter] public RenderFragment? MultiColumnComboBoxColumns { get; set; }
}

public class TelerikDropDownList<TItem, TValue> : SelectBase<TItem, TValue>
{
    [Parameter] public string? DefaultText { get; set; }
    protected override string? EmptyText => DefaultText;
}

public class TelerikComboBox<TItem, TValue> : SelectBase<TItem, TValue> { }

public class MultiColumnComboBoxColumn : ComponentBase
{
    [Parameter] public string? Field { get; set; }
    [Parameter] public string? Title { get; set; }
    [Parameter] public string? Width { get; set; }
}

public abstract class TextInputBase : ComponentBase
{
    [Parameter] public string? Value { get; set; }
    [Parameter] public EventCallback<string> ValueChanged { get; set; }
    [Parameter] public Expression<Func<string>>? ValueExpression { get; set; }
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Placeholder { get; set; }
    [Parameter] public string? Title { get; set; }
    /// <summary>
    /// Width is accepted but never applied to the rendered element in this stub.
    /// </summary>
    [Parameter] public string? Width { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    protected virtual string Tag => "textarea";

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, Tag);
        b.AddAttribute(1, "id", Id);
        b.AddAttribute(2, "class", "k-input");
        b.AddAttribute(3, "placeholder", Placeholder);
        b.AddAttribute(4, "title", Title);
        b.AddAttribute(5, "disabled", !Enabled);
        b.AddAttribute(6, "value", Value);
        b.AddAttribute(7, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, Set));
        b.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, Set));
        b.CloseElement();
    }

    Task Set(ChangeEventArgs e) => ValueChanged.InvokeAsync(e.Value?.ToString());
}

public class TelerikTextBox : TextInputBase
{
    protected override string Tag => "input";
}

public class TelerikTextArea : TextInputBase
{
    /// <summary>
    /// AutoSize is ignored here, so the textarea keeps its browser default size instead of growing
    /// with its content as in the library.
    /// </summary>
    [Parameter] public bool AutoSize { get; set; }
}

public class TelerikEditor : TextInputBase
{
    /// <summary>
    /// Rich-text editing is not imitated: EditMode, Height and Tools are ignored and the content is
    /// edited as plain text in a textarea, unlike the library's editor with its toolbar.
    /// </summary>
    [Parameter] public EditorEditMode EditMode { get; set; }
    [Parameter] public string? Height { get; set; }
    [Parameter] public List<string>? Tools { get; set; }
}

public class TelerikCheckBox<TValue> : ComponentBase
{
    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>>? ValueExpression { get; set; }
    [Parameter] public bool Enabled { get; set; } = true;
    [Parameter] public string? Id { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "input");
        b.AddAttribute(1, "type", "checkbox");
        b.AddAttribute(2, "id", Id);
        b.AddAttribute(3, "class", "k-checkbox");
        b.AddAttribute(4, "checked", Value is true);
        b.AddAttribute(5, "disabled", !Enabled);
        b.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, Changed));
        b.CloseElement();
    }

    Task Changed(ChangeEventArgs e)
    {
        var on = e.Value is bool v ? v : bool.TryParse(e.Value?.ToString(), out var p) && p;
        return ValueChanged.InvokeAsync((TValue)(object)on);
    }
}
