using System.Collections.Generic;

namespace ElneNor.Shared.Models.UserData
{
    /// <summary>
    /// The services that the signed-in user may notify, and the trade symbols for the symbol picker.
    /// </summary>
    public class UserServiceRequest
    {
        public List<WebService> LiWebServices { get; set; } = new();
        public List<WebTradeSymbol> LiTradeSymbols { get; set; } = new();
    }
}
