// Part of the stand-in for Telerik UI for Blazor: file download for grid exports.
window.telerikBlazor = {
    saveFile(fileName, bytes) {
        const url = URL.createObjectURL(new Blob([bytes]));
        const a = document.createElement("a");
        a.href = url;
        a.download = fileName;
        document.body.appendChild(a);
        a.click();
        a.remove();
        setTimeout(() => URL.revokeObjectURL(url), 0);
    }
};
