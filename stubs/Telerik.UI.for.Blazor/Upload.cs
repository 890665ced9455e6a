// Part of the stand-in for Telerik UI for Blazor: file upload posting to SaveUrl / RemoveUrl.
namespace Telerik.Blazor.Components;

public class TelerikUpload : ComponentBase
{
    public const string HttpClientName = "Telerik.Blazor.Upload";
    [Inject] IHttpClientFactory Factory { get; set; }
    [Inject] NavigationManager Nav { get; set; }
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? SaveUrl { get; set; }
    [Parameter] public string? RemoveUrl { get; set; }
    [Parameter] public List<string>? AllowedExtensions { get; set; }
    /// <summary>
    /// This stub has no MinFileSize, unlike the library, which can also reject files below a
    /// minimum size.
    /// </summary>
    [Parameter] public int? MaxFileSize { get; set; }
    [Parameter] public bool AutoUpload { get; set; } = true;
    [Parameter] public EventCallback<UploadEventArgs> OnUpload { get; set; }
    [Parameter] public EventCallback<UploadEventArgs> OnRemove { get; set; }
    [Parameter] public EventCallback<UploadSuccessEventArgs> OnSuccess { get; set; }
    [Parameter] public EventCallback<UploadErrorEventArgs> OnError { get; set; }

    sealed class Entry
    {
        public IBrowserFile File;
        public UploadFileInfo Info;
        public string State = "pending";
        public string? Message;
    }

    readonly List<Entry> _files = new();

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.Open(0, "div", "k-upload");
        b.OpenComponent<InputFile>(2);
        b.AddAttribute(3, "id", Id);
        b.AddAttribute(4, "multiple", true);
        b.AddAttribute(5, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, Chosen));
        b.CloseComponent();
        if (!AutoUpload && _files.Count > 0)
            b.Button(6, "k-upload-selected", "Upload", false, EventCallback.Factory.Create<MouseEventArgs>(this, UploadAll));
        b.Open(7, "ul", "k-upload-files");
        foreach (var x in _files)
        {
            b.Open(9, "li", "k-file k-file-" + x.State);
            b.Text(11, "span", "k-file-name", x.Info.Name);
            if (x.Message != null) b.Text(12, "span", "k-file-validation-message", x.Message);
            if (x.State == "uploaded")
                b.Button(13, "k-upload-action", "Remove", false, EventCallback.Factory.Create<MouseEventArgs>(this, () => Remove(x)));
            b.CloseElement();
        }
        b.CloseElement();
        b.CloseElement();
    }

    async Task Chosen(InputFileChangeEventArgs e)
    {
        foreach (var f in e.GetMultipleFiles(int.MaxValue))
        {
            var ext = Path.GetExtension(f.Name);
            var x = new Entry { File = f, Info = new UploadFileInfo { Id = Guid.NewGuid().ToString(), Name = f.Name, Size = f.Size, Extension = ext } };
            if (AllowedExtensions is { Count: > 0 } && !AllowedExtensions.Contains(ext, StringComparer.OrdinalIgnoreCase))
                (x.State, x.Message) = ("invalid", "File type not allowed.");
            else if (f.Size > MaxFileSize)
                (x.State, x.Message) = ("invalid", "File size too large.");
            _files.Add(x);
        }
        if (AutoUpload) await UploadAll();
    }

    async Task UploadAll()
    {
        foreach (var x in _files.Where(f => f.State == "pending").ToList())
        {
            var a = Args(x);
            await OnUpload.InvokeAsync(a);
            if (a.IsCancelled) continue;
            var (ok, r) = await Send(SaveUrl, a, () => new StreamContent(x.File.OpenReadStream(MaxFileSize ?? long.MaxValue)), x.Info.Name);
            (x.State, x.Message) = ok ? ("uploaded", "File successfully uploaded.") : ("error", "File failed to upload.");
            if (ok) await OnSuccess.InvokeAsync(new() { Files = a.Files, Operation = UploadOperationType.Upload, Request = r });
            else await OnError.InvokeAsync(new() { Files = a.Files, Operation = UploadOperationType.Upload, Request = r });
            StateHasChanged();
        }
    }

    async Task Remove(Entry x)
    {
        var a = Args(x);
        await OnRemove.InvokeAsync(a);
        if (a.IsCancelled) return;
        var (ok, r) = await Send(RemoveUrl, a, () => new StringContent(x.Info.Name), null);
        if (ok)
        {
            _files.Remove(x);
            await OnSuccess.InvokeAsync(new() { Files = a.Files, Operation = UploadOperationType.Remove, Request = r });
        }
        else await OnError.InvokeAsync(new() { Files = a.Files, Operation = UploadOperationType.Remove, Request = r });
    }

    static UploadEventArgs Args(Entry x) => new() { Files = new() { x.Info }, RequestHeaders = new(), RequestData = new() };

    async Task<(bool, UploadHttpRequest)> Send(string? url, UploadEventArgs a, Func<HttpContent> part, string? fileName)
    {
        try
        {
            var form = new MultipartFormDataContent();
            // The form field name is fixed to files here, while the library lets its SaveField and
            // RemoveField parameters, which default to files, rename it.
            if (fileName != null) form.Add(part(), "files", fileName);
            else form.Add(part(), "files");
            foreach (var (k, v) in a.RequestData) form.Add(new StringContent(v?.ToString() ?? ""), k);
            using var req = new HttpRequestMessage(HttpMethod.Post, Nav.ToAbsoluteUri(url)) { Content = form };
            foreach (var (k, v) in a.RequestHeaders) req.Headers.TryAddWithoutValidation(k, v?.ToString());
            using var res = await Factory.CreateClient(HttpClientName).SendAsync(req);
            var r = new UploadHttpRequest { Status = (int)res.StatusCode, StatusText = res.ReasonPhrase ?? "", ResponseText = await res.Content.ReadAsStringAsync() };
            return (res.IsSuccessStatusCode, r);
        }
        catch (Exception ex)
        {
            return (false, new UploadHttpRequest { StatusText = ex.Message });
        }
    }
}
