// Part of the stand-in for Telerik UI for Blazor: shared usings.
global using Microsoft.AspNetCore.Components.Forms;
global using Microsoft.AspNetCore.Components.Rendering;
global using Microsoft.AspNetCore.Components.Web;
global using Microsoft.AspNetCore.Components;
global using Microsoft.JSInterop;
global using MiniExcelLibs;
global using System.Collections.Generic;
global using System.Globalization;
global using System.IO;
global using System.Linq.Expressions;
global using System.Linq;
global using System.Net.Http;
global using System.Text;
global using System.Threading.Tasks;
global using System;
global using Telerik.DataSource;
global using Telerik.SvgIcons;
