namespace ElneNor.Shared
{
    /// <summary>
    /// Paths of the API that the client calls and the server answers.
    /// </summary>
    public static class ApiPaths
    {
        public const string GetAppInfo = "api/AppInfo/GetAppInfo/";
        public const string GetUserServiceRequest = "api/Alert/GetUserServiceRequest";
        public const string GetDistributionList = "api/Alert/GetDistributionList/";
        public const string GetSlTemplates = "api/Alert/GetSlTemplates/";
        public const string GetPreviousAlert = "api/Alert/GetPreviousAlert/";
        public const string SendAlert = "api/Alert/SendAlert";
        public const string UploadSave = "api/upload/save";
        public const string UploadRemove = "api/upload/remove";
    }
}
