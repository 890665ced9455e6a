/*
 * Renders the authorized root page of a subscriber-notification form. The user picks a service and
 * a message type, fills in the subject, body, custom template fields, text-message parts and
 * attachments, optionally picks recipients and a template, and then sends or clears the form. All
 * state and event handlers live in the inherited IndexBase. The markup here only reads that state,
 * chiefly oAlertMsg, SelectedWebService and UserServiceRequest. It routes Telerik component events
 * back to base methods, some through two-way bindings that write straight into oAlertMsg. Flags
 * are re-read on every render, so a handler changes the layout by changing those values and
 * letting the page re-render.
 */
using System.Linq;
using QuameNex.Pages;
using ElneNor.Shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Telerik.Blazor.Components;
using Microsoft.AspNetCore.Components.Web;

namespace ElneNor.Client.Pages
{
    /// <summary>
    /// Only authenticated users reach this page at the site root. The class adds no members of its
    /// own and overrides only the render method, so every field, flag and handler it names comes
    /// from IndexBase.
    /// </summary>
    [Authorize]
    [Route("/")]
    public class Index :IndexBase
    {
        /// <summary>
        /// Builds the whole page in one pass each time the component renders. The integer on each
        /// builder call is a sequence number that Blazor's diff uses to match this render's frames
        /// with the previous one. Each source position keeps a fixed number, so numbers must not be
        /// renumbered or shared between positions. Every Open call needs its matching Close in the
        /// same order, or the nesting of the tree breaks.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The PageTitle component sets the browser tab title to the fixed text given as its
            // child content.
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Web.PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(2, "Notify Subscribers");
            }
            ));
            __builder.CloseComponent();
            // Literal line breaks between elements are emitted as markup so the rendered HTML
            // keeps the template's whitespace; they carry no layout meaning.
            __builder.AddMarkupContent(3, "\r\n\r\n");
            // A large spinner that is shown while IsLoaderVisible is true. It sits outside the
            // form container, so it is drawn no matter which form sections are visible.
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikLoader>(4);
            __builder.AddAttribute(5, "Visible", IsLoaderVisible);
            __builder.AddAttribute(6, "Size", "lg");
            __builder.AddAttribute(7, "ThemeColor", "tertiary");
            __builder.AddAttribute(8, "Type", global::Telerik.Blazor.Components.LoaderType.ConvergingSpinner);
            __builder.CloseComponent();
            __builder.AddMarkupContent(9, "\r\n\r\n\r\n");
            // Outer container for every form section below. It stays open until near the end of
            // the method, so all the conditional sections after the top row, including the grid,
            // the buttons and the template cards, are nested inside it.
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "container-fluid p-md-2 iss-form-api-no-border");
            // Top row: an eight-column fieldset for the service and message type, then a
            // four-column fieldset for the test, resend or view options. The row closes after the
            // second fieldset.
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
            __builder.OpenElement(14, "div");
            __builder.AddAttribute(15, "class", "col-md-8 iss-form-col-align-start");
            __builder.OpenElement(16, "fieldset");
            __builder.AddAttribute(17, "class", "iss-form-fieldset");
            __builder.OpenElement(18, "legend");
            __builder.AddAttribute(19, "class", "iss-form-fieldset-legend");
            // The legend text comes from the base-class property DeafultServiceAndAlertLegend, so
            // the heading follows base state rather than fixed markup.
            __builder.AddContent(20, DeafultServiceAndAlertLegend);
            __builder.CloseElement();
            __builder.AddMarkupContent(21, "\r\n                ");
            __builder.OpenElement(22, "div");
            __builder.AddAttribute(23, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
            __builder.OpenElement(24, "div");
            __builder.AddAttribute(25, "class", "col-md-7 iss-form-col-align-start");
            __builder.AddMarkupContent(26, "<p class=\"iss-form-field-label\"><label for=\"AmMcbServiceId\">Service:*</label></p>\r\n                        ");
            __builder.OpenElement(27, "span");
            __builder.AddAttribute(28, "title", DefaultSelectServiceHelp);
            __builder.AddAttribute(29, "class", "tooltip-target");
            // Service picker. It shows UserServiceRequest.LiWebServices in three columns, filters
            // on UiDescription (the text field) and stores ServiceId as an int? value. Value is
            // passed one way: the combo shows whatever oAlertMsg.ServiceId holds after
            // OnServiceChange runs, so that handler has to write the new id itself. Pressing the
            // clear button sends null to OnServiceChange.
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikMultiColumnComboBox<WebService, int?>>(30);
            __builder.AddAttribute(31, "Data", UserServiceRequest.LiWebServices);
            __builder.AddAttribute(32, "Placeholder", DefaultSelectServiceMessage);
            // oAlertMsg is dereferenced here without a guard, so the base class must assign it
            // before the first render.
            __builder.AddAttribute(33, "Value", oAlertMsg.ServiceId);
            __builder.AddAttribute(34, "ValueField", "ServiceId");
            __builder.AddAttribute(35, "TextField", "UiDescription");
            __builder.AddAttribute(36, "Id", "AmMcbServiceId");
            __builder.AddAttribute(37, "Width", "100%");
            __builder.AddAttribute(38, "ShowClearButton", true);
            __builder.AddAttribute(39, "Filterable", true);
            // StartsWith filtering: typing "Wea" matches a description that begins with "Wea" but
            // not one that only contains it further in.
            __builder.AddAttribute(40, "FilterOperator", global::Telerik.Blazor.StringFilterOperator.StartsWith);
            __builder.AddAttribute(41, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int?>(this, iServiceId => OnServiceChange(iServiceId)));
            // Column set for the drop-down grid: name, author last name and id, each with a fixed
            // pixel width. The field names must match WebService property names exactly, because
            // the component binds them by string.
            __builder.AddAttribute(42, "MultiColumnComboBoxColumns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Telerik.Blazor.Components.MultiColumnComboBoxColumn>(43);
                __builder2.AddAttribute(44, "Field", "ServiceName");
                __builder2.AddAttribute(45, "Title", "Service Name");
                __builder2.AddAttribute(46, "Width", "350px");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(47, "\r\n                                ");
                __builder2.OpenComponent<global::Telerik.Blazor.Components.MultiColumnComboBoxColumn>(48);
                __builder2.AddAttribute(49, "Field", "AuthorLastName");
                __builder2.AddAttribute(50, "Title", "Author");
                __builder2.AddAttribute(51, "Width", "250px");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(52, "\r\n                                ");
                __builder2.OpenComponent<global::Telerik.Blazor.Components.MultiColumnComboBoxColumn>(53);
                __builder2.AddAttribute(54, "Field", "ServiceId");
                __builder2.AddAttribute(55, "Title", "ID");
                __builder2.AddAttribute(56, "Width", "125px");
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(57, "\r\n                    ");
            __builder.OpenElement(58, "div");
            __builder.AddAttribute(59, "class", "col-md-5 iss-form-col-align-start");
            // The Load Custom Templates button appears only when a service is chosen (ServiceId
            // above zero) and that service uses templates. Otherwise the five-column cell still
            // renders but stays empty, so the row layout does not shift.
            if (oAlertMsg is not null && oAlertMsg.ServiceId > 0 && oAlertMsg.IsServiceUsingTemplates)
            {
                __builder.OpenElement(60, "span");
                // The span's title, taken from DefaultSocketLabsTemplates, becomes the button's
                // tooltip through the shared tooltip at the end of the page.
                __builder.AddAttribute(61, "title", DefaultSocketLabsTemplates);
                __builder.AddAttribute(62, "class", "tooltip-target");
                __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(63);
                __builder.AddAttribute(64, "Class", "iss-btn-tp");
                // BtnLoadTemplates handles the click. The button is always enabled while it is
                // shown.
                __builder.AddAttribute(65, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, BtnLoadTemplates));
                __builder.AddAttribute(66, "Enabled", true);
                __builder.AddAttribute(67, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddMarkupContent(68, "\r\n                               Load Custom Templates\r\n                            ");
                }
                ));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(69, "\r\n                ");
            __builder.OpenElement(70, "div");
            __builder.AddAttribute(71, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
            __builder.OpenElement(72, "div");
            __builder.AddAttribute(73, "class", "col-md-7 iss-form-col-align-start");
            __builder.OpenElement(74, "p");
            __builder.AddAttribute(75, "class", "iss-form-field-label");
            __builder.OpenElement(76, "label");
            __builder.AddAttribute(77, "for", "AmAlertType");
            // The label text is ModuleName followed by the fixed " Type:*". With a ModuleName of
            // "Alert" it reads "Alert Type:*".
            __builder.AddContent(78, ModuleName);
            __builder.AddContent(79, " Type:*");
            __builder.CloseElement();
            __builder.CloseElement();
            // With no selected service, or with no alert templates for it (a null list or a Count
            // of 0), the help text replaces the drop-down entirely. On such renders the message
            // type cannot be changed from the UI, and SelectAlertTypeRef is not reassigned.
            if (SelectedWebService is null || SelectedWebService.LiAlertTemplates is null || SelectedWebService.LiAlertTemplates.Count <= 0)
            {
                __builder.AddContent(80, DefaultSelectServiceHelp);
            }
            else
            {
                __builder.OpenElement(81, "span");
                __builder.AddAttribute(82, "title", DefaultTemplateMessge);
                __builder.AddAttribute(83, "class", "tooltip-target");
                // Message type picker over SelectedWebService.LiAlertTemplates, showing Type and
                // storing Id. It combines two-way binding, which writes the chosen id into
                // oAlertMsg.AlertTemplateId, with an OnChange callback that hands the value to
                // OnAlertTypeChange as an object.
                __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikDropDownList<AlertTemplate, int?>>(84);
                __builder.AddAttribute(85, "Data", SelectedWebService.LiAlertTemplates);
                __builder.AddAttribute(86, "TextField", "Type");
                __builder.AddAttribute(87, "ValueField", "Id");
                __builder.AddAttribute(88, "DefaultText", DeafultSelectTemplateMessage);
                __builder.AddAttribute(89, "Id", "AmAlertType");
                __builder.AddAttribute(90, "Width", "100%");
                __builder.AddAttribute(91, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<object>(this, OnAlertTypeChange));
                __builder.AddAttribute(92, "Value", oAlertMsg.AlertTemplateId);
                // The ValueChanged and ValueExpression pair is the spelled-out form of two-way
                // binding. ValueExpression lets the component locate the bound member, and both
                // lambdas must point to the same member.
                __builder.AddAttribute(93, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int?>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.AlertTemplateId = __value, oAlertMsg.AlertTemplateId)));
                __builder.AddAttribute(94, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<int?>>)(() => oAlertMsg.AlertTemplateId));
                // Stores the drop-down instance in SelectAlertTypeRef once it renders, so
                // base-class code can call it. The field is assigned only while this branch is
                // rendered.
                __builder.AddComponentReferenceCapture(95, __value => SelectAlertTypeRef = (global::Telerik.Blazor.Components.TelerikDropDownList<AlertTemplate, int?>)__value);
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.AddMarkupContent(96, "\r\n                    ");
            __builder.OpenElement(97, "div");
            __builder.AddAttribute(98, "class", "col-md-5 iss-form-col-align-start");
            // Load Previous Message is offered only after a service is chosen.
            // IsLoadPreviousAlertEnabled() recomputes its Enabled state on every render rather
            // than caching it.
            if (oAlertMsg is not null && oAlertMsg.ServiceId > 0)
            {
                __builder.OpenElement(99, "span");
                __builder.AddAttribute(100, "title", LoadPreviousMessage);
                __builder.AddAttribute(101, "class", "tooltip-target");
                __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(102);
                __builder.AddAttribute(103, "Class", "iss-btn-tp");
                __builder.AddAttribute(104, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, BtnLoadPreviousAlert));
                __builder.AddAttribute(105, "Enabled", IsLoadPreviousAlertEnabled());
                __builder.AddAttribute(106, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.AddMarkupContent(107, "\r\n                                Load Previous Message\r\n                            ");
                }
                ));
                __builder.CloseComponent();
                __builder.CloseElement();
            }
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(108, "\r\n        ");
            __builder.OpenElement(109, "div");
            __builder.AddAttribute(110, "class", "col-md-4 iss-form-col-align-start");
            __builder.OpenElement(111, "fieldset");
            __builder.AddAttribute(112, "class", "iss-form-fieldset");
            // Right-hand fieldset with a fixed legend. Its content is a single combo plus a Help
            // button.
            __builder.AddMarkupContent(113, "<legend class=\"iss-form-fieldset-legend\">Optional: Send Test/Resend Message or View subscribers</legend>\r\n                ");
            __builder.OpenElement(114, "div");
            __builder.AddAttribute(115, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
            __builder.OpenElement(116, "div");
            __builder.AddAttribute(117, "class", "col-md-12 iss-form-col-align-start");
            __builder.OpenElement(118, "span");
            __builder.AddAttribute(119, "title", DefaultResendSendTestViewSubscribersHelp);
            __builder.AddAttribute(120, "class", "tooltip-target");
            // Test/resend/view selector over LiLvTestOrResendInd, showing ListValue1 and storing
            // ListValueId. It is disabled until ServiceId is above zero. Value comes one way from
            // oAlertMsg.TestOrResendAlertInd, so a choice reaches state only through
            // OnTestAlertIndChange.
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikComboBox<WebListValue, int?>>(121);
            __builder.AddAttribute(122, "Data", LiLvTestOrResendInd);
            __builder.AddAttribute(123, "Enabled", oAlertMsg is not null && oAlertMsg.ServiceId > 0);
            __builder.AddAttribute(124, "Placeholder", DefaultSelectResendOrTest);
            __builder.AddAttribute(125, "Id", "AmIsTestAlertInd");
            __builder.AddAttribute(126, "Width", "75%");
            __builder.AddAttribute(127, "Value", oAlertMsg.TestOrResendAlertInd);
            __builder.AddAttribute(128, "TextField", "ListValue1");
            __builder.AddAttribute(129, "ValueField", "ListValueId");
            __builder.AddAttribute(130, "Filterable", false);
            __builder.AddAttribute(131, "ShowClearButton", true);
            __builder.AddAttribute(132, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<object>(this, OnTestAlertIndChange));
            // Keeps the combo instance in CboTestOrResendRef for base-class code.
            __builder.AddComponentReferenceCapture(133, __value => CboTestOrResendRef = (global::Telerik.Blazor.Components.TelerikComboBox<WebListValue, int?>)__value);
            __builder.CloseComponent();
            __builder.AddMarkupContent(134, "\r\n                            ");
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(135);
            // The Help button is always shown and always enabled, even when the combo beside it is
            // disabled. BtnShowHelpSendTestOrResend handles the click.
            __builder.AddAttribute(136, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, BtnShowHelpSendTestOrResend));
            __builder.AddAttribute(137, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(138, "Help");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // Closes the top row; the outer container is still open.
            __builder.CloseElement();

            // Entry section, rendered only when IsEntryFieldsVisible is exactly true. The subject
            // box appears in one of two places depending on IsMessageBodyVisible. Then come the
            // template custom fields, then optionally the body editor and the upload control. The
            // fieldset, column and row opened here close together after the attachments block.
            if (oAlertMsg is not null && oAlertMsg.IsEntryFieldsVisible == true)
            {
                __builder.OpenElement(139, "div");
                __builder.AddAttribute(140, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.OpenElement(141, "div");
                __builder.AddAttribute(142, "class", "col-md-12 iss-form-col-align-start");
                __builder.OpenElement(143, "fieldset");
                __builder.AddAttribute(144, "class", "iss-form-fieldset");
                __builder.OpenElement(145, "legend");
                __builder.AddAttribute(146, "class", "iss-form-fieldset-legend");
                __builder.AddContent(147, DefaultSubjectLegend);
                __builder.CloseElement();

                // With no message body, the email subject comes first, above the custom fields.
                // Exactly one of this block and the body block further down renders, because they
                // test opposite values of IsMessageBodyVisible, which keeps the shared Id
                // AmSubject single on the page. Example: IsMessageBodyVisible false gives subject
                // then custom fields; true gives custom fields, then subject and editor.
                if (!oAlertMsg.IsMessageBodyVisible)
                {
                    __builder.OpenElement(148, "div");
                    __builder.AddAttribute(149, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                    __builder.OpenElement(150, "div");
                    __builder.AddAttribute(151, "class", "col-md-6 iss-form-col-align-start");
                    __builder.AddMarkupContent(152, "<p class=\"iss-form-field-label\"><label for=\"AmSubject\">Subject for Email Subscribers:*</label></p>\r\n                                ");
                    __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikTextBox>(153);
                    __builder.AddAttribute(154, "Id", "AmSubject");
                    __builder.AddAttribute(155, "Value", oAlertMsg.EmailSubject);
                    // Two-way binding: each edit writes the text straight into
                    // oAlertMsg.EmailSubject, and the page then re-renders.
                    __builder.AddAttribute(156, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.EmailSubject = __value, oAlertMsg.EmailSubject)));
                    __builder.AddAttribute(157, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => oAlertMsg.EmailSubject));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                // Custom fields render only when a message type is chosen (AlertTemplateId above
                // zero) and its customized field list has at least one entry. A null or empty list
                // shows nothing here.
                if (oAlertMsg is not null && oAlertMsg.AlertTemplateId > 0 && oAlertMsg.LiAlertTemplateDataCustomized is not null && oAlertMsg.LiAlertTemplateDataCustomized.Count > 0)
                {
                    // Looked up once before the loop. If the list has no entry named SymbolName,
                    // the symbol picker shows oAlertMsg.SymbolNameDisp beside it. If such an entry
                    // exists, the loop renders it as a text field of its own instead.
                    var oSymbolNameField = oAlertMsg.LiAlertTemplateDataCustomized.FirstOrDefault(i => i.Name == "SymbolName");
                    // Fields render in list order. Each foreach iteration has its own oFieldTemp
                    // variable, so the lambdas built below bind each control to its own field
                    // object, not to the last one in the list.
                    foreach (var oFieldTemp in oAlertMsg.LiAlertTemplateDataCustomized)
                    {
                        // ignore subject or body entries. instead those are managed by subject and message body section on form
                        if (!(oFieldTemp.IsBoundToSubject == true) && !(oFieldTemp.IsBoundToFormRtfBody == true))
                        {
                            // An entry named Symbol becomes a searchable symbol picker, but only
                            // when UserServiceRequest.LiTradeSymbols is loaded. If that list or
                            // UserServiceRequest itself is null, the same entry falls through to
                            // the plain text area below.
                            if (oFieldTemp.Name == "Symbol" && UserServiceRequest?.LiTradeSymbols != null)
                            {
                                // FieldCount rises by one for each custom field drawn in this
                                // pass, whether picker or text area. Entries bound to the subject
                                // or the body add nothing.
                                oAlertMsg.FieldCount += 1;
                                __builder.OpenElement(158, "div");
                                __builder.AddAttribute(159, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                                __builder.OpenElement(160, "div");
                                __builder.AddAttribute(161, "class", "col-md-12 iss-form-col-align-start");
                                __builder.OpenElement(162, "p");
                                __builder.AddAttribute(163, "class", "iss-form-field-label");
                                __builder.OpenElement(164, "label");
                                __builder.AddAttribute(165, "for", "AmAlertCustomField");
                                __builder.AddContent(166, oFieldTemp.Label);
                                __builder.CloseElement();
                                __builder.CloseElement();
                                __builder.AddMarkupContent(167, "\r\n                                        ");
                                __builder.OpenElement(168, "span");
                                // Symbol picker. It filters Symbol values with Contains, and
                                // AllowCustom false means only a listed symbol can be chosen.
                                // Value comes one way from oFieldTemp.Value. OnChange passes the
                                // choice to OnSymbolChangeEvent with false as its second argument,
                                // and the field changes only if that handler sets it.
                                __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikMultiColumnComboBox<WebTradeSymbol, string>>(169);
                                __builder.AddAttribute(170, "Data", UserServiceRequest.LiTradeSymbols);
                                __builder.AddAttribute(171, "Placeholder", oFieldTemp.Placeholder);
                                __builder.AddAttribute(172, "Value", oFieldTemp.Value);
                                __builder.AddAttribute(173, "ValueField", "Symbol");
                                __builder.AddAttribute(174, "TextField", "Symbol");
                                __builder.AddAttribute(175, "OnChange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<object>(this, value => OnSymbolChangeEvent(value, false)));
                                __builder.AddAttribute(176, "Filterable", true);
                                __builder.AddAttribute(177, "ShowClearButton", true);
                                __builder.AddAttribute(178, "AllowCustom", false);
                                __builder.AddAttribute(179, "FilterOperator", global::Telerik.Blazor.StringFilterOperator.Contains);
                                __builder.AddAttribute(180, "Width", "50%");
                                __builder.AddAttribute(181, "MultiColumnComboBoxColumns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                                    __builder2.OpenComponent<global::Telerik.Blazor.Components.MultiColumnComboBoxColumn>(182);
                                    __builder2.AddAttribute(183, "Field", "Symbol");
                                    __builder2.AddAttribute(184, "Title", "Symbol");
                                    __builder2.CloseComponent();
                                    __builder2.AddMarkupContent(185, "\r\n                                                    ");
                                    __builder2.OpenComponent<global::Telerik.Blazor.Components.MultiColumnComboBoxColumn>(186);
                                    __builder2.AddAttribute(187, "Field", "SymbolName");
                                    __builder2.AddAttribute(188, "Title", "Name");
                                    __builder2.CloseComponent();
                                }
                                ));
                                __builder.CloseComponent();
                                if (oSymbolNameField == null)
                                {
                                    __builder.OpenElement(189, "span");
                                    __builder.AddAttribute(190, "class", "iss-form-field-value");
                                    __builder.AddContent(191, oAlertMsg.SymbolNameDisp);
                                    __builder.CloseElement();
                                }
                                __builder.CloseElement();
                                __builder.CloseElement();
                                __builder.CloseElement();
                                // Skips the generic text area, so a Symbol entry is never drawn
                                // twice.
                                continue;
                            }

                            // Every other field that is not skipped becomes an auto-sizing text
                            // area. That includes Symbol when no symbol list is loaded. The text
                            // area is labelled with oFieldTemp.Label and two-way bound to
                            // oFieldTemp.Value.
                            oAlertMsg.FieldCount += 1;
                            __builder.OpenElement(192, "div");
                            __builder.AddAttribute(193, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                            __builder.OpenElement(194, "div");
                            __builder.AddAttribute(195, "class", "col-md-12 iss-form-col-align-start");
                            __builder.OpenElement(196, "p");
                            __builder.AddAttribute(197, "class", "iss-form-field-label");
                            __builder.OpenElement(198, "label");
                            __builder.AddAttribute(199, "for", "AmAlertCustomField");
                            __builder.AddContent(200, oFieldTemp.Label);
                            __builder.CloseElement();
                            __builder.CloseElement();
                            __builder.AddMarkupContent(201, "\r\n                                        ");
                            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikTextArea>(202);
                            __builder.AddAttribute(203, "Id", "AmAlertCustomField");
                            __builder.AddAttribute(204, "AutoSize", true);
                            __builder.AddAttribute(205, "Placeholder", oFieldTemp.Placeholder);
                            __builder.AddAttribute(206, "Value", oFieldTemp.Value);
                            __builder.AddAttribute(207, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oFieldTemp.Value = __value, oFieldTemp.Value)));
                            __builder.AddAttribute(208, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => oFieldTemp.Value));
                            __builder.CloseComponent();
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                    }
                }

                // Body block: shown when IsMessageBodyVisible is true. It places the subject box
                // after the custom fields and a full editor for MessageBody below it.
                if (oAlertMsg?.IsMessageBodyVisible ?? false)
                {
                    __builder.OpenElement(209, "div");
                    __builder.AddAttribute(210, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                    __builder.OpenElement(211, "div");
                    __builder.AddAttribute(212, "class", "col-md-6 iss-form-col-align-start");
                    __builder.AddMarkupContent(213, "<p class=\"iss-form-field-label\"><label for=\"AmSubject\">Subject for Email Subscribers:*</label></p>\r\n                                ");
                    __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikTextBox>(214);
                    __builder.AddAttribute(215, "Id", "AmSubject");
                    __builder.AddAttribute(216, "Value", oAlertMsg.EmailSubject);
                    __builder.AddAttribute(217, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.EmailSubject = __value, oAlertMsg.EmailSubject)));
                    __builder.AddAttribute(218, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => oAlertMsg.EmailSubject));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(219, "\r\n                        ");
                    __builder.OpenElement(220, "div");
                    __builder.AddAttribute(221, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                    __builder.OpenElement(222, "div");
                    __builder.AddAttribute(223, "class", "col-md-12 iss-form-col-align-start");
                    __builder.OpenElement(224, "p");
                    __builder.AddAttribute(225, "class", "iss-form-field-label");
                    __builder.OpenElement(226, "label");
                    __builder.AddAttribute(227, "for", "AmBody");
                    // The label is built from three fixed strings, giving "Enter the Details for
                    // Sending a brief message or for Commentary included in Templates:".
                    __builder.AddContent(228, "Enter the Details for ");
                    __builder.AddContent(229, "Sending a brief message");
                    __builder.AddContent(230, " or for Commentary included in Templates:");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(231, "\r\n                                ");
                    // Rich text editor in Div edit mode with every tool set. Its height follows
                    // oAlertMsg.EditorHeight, and its HTML content is two-way bound to
                    // oAlertMsg.MessageBody.
                    __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikEditor>(232);
                    __builder.AddAttribute(233, "EditMode", global::Telerik.Blazor.EditorEditMode.Div);
                    __builder.AddAttribute(234, "Height", oAlertMsg.EditorHeight);
                    __builder.AddAttribute(235, "Tools", Telerik.Blazor.Components.Editor.EditorToolSets.All);
                    __builder.AddAttribute(236, "Id", "AmBody");
                    __builder.AddAttribute(237, "Width", "100%");
                    __builder.AddAttribute(238, "Value", oAlertMsg.MessageBody);
                    __builder.AddAttribute(239, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.MessageBody = __value, oAlertMsg.MessageBody)));
                    __builder.AddAttribute(240, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => oAlertMsg.MessageBody));
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                // The attachment upload appears only when IsAttachmentsAllowed is true, and only
                // inside the entry section, so hiding the entry fields hides uploads too.
                if (oAlertMsg?.IsAttachmentsAllowed == true)
                {
                    __builder.OpenElement(241, "div");
                    __builder.AddAttribute(242, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                    __builder.OpenElement(243, "div");
                    __builder.AddAttribute(244, "class", "col-md-12 iss-form-col-align-start");
                    __builder.AddMarkupContent(245, "<p class=\"iss-form-field-label\"><label for=\"UploadAttachments\">Upload one or more Attachments:</label></p>\r\n                                ");
                    // Files post to /api/upload/save and removals go to /api/upload/remove on the
                    // same host. AutoUpload is false, so selected files wait until the user starts
                    // the upload. AllowedFileTypes and MaxFileSize limit what the component
                    // accepts. The four callbacks report upload start, removal, success and error
                    // to the base class, and TelerikUploadRef keeps the instance.
                    __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikUpload>(246);
                    __builder.AddAttribute(247, "Id", "UploadAttachments");
                    __builder.AddAttribute(248, "SaveUrl", "/api/upload/save");
                    __builder.AddAttribute(249, "RemoveUrl", "/api/upload/remove");
                    __builder.AddAttribute(250, "AllowedExtensions", AllowedFileTypes);
                    __builder.AddAttribute(251, "MaxFileSize", MaxFileSize);
                    __builder.AddAttribute(252, "AutoUpload", false);
                    __builder.AddAttribute(253, "OnUpload", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<UploadEventArgs>(this, OnAttachmentUpload));
                    __builder.AddAttribute(254, "OnRemove", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<UploadEventArgs>(this, OnAttachmentRemove));
                    __builder.AddAttribute(255, "OnSuccess", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<UploadSuccessEventArgs>(this, OnAttachmentUploadSuccess));
                    __builder.AddAttribute(256, "OnError", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<UploadErrorEventArgs>(this, OnAttachmentError));
                    __builder.AddComponentReferenceCapture(257, (__value) => {
                        TelerikUploadRef = (global::Telerik.Blazor.Components.TelerikUpload)__value;
                    }
                    );
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                // Closes the fieldset, column and row of the entry section.
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            // Text message section, independent of the entry section. It shows whenever the
            // service sends a separate text message, even when IsEntryFieldsVisible is false.
            if (oAlertMsg?.IsServiceSendingASeparateTextMsg ?? false)
            {
                __builder.OpenElement(258, "div");
                __builder.AddAttribute(259, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.OpenElement(260, "div");
                __builder.AddAttribute(261, "class", "col-md-12 iss-form-col-align-start");
                __builder.OpenElement(262, "fieldset");
                __builder.AddAttribute(263, "class", "iss-form-fieldset");
                __builder.OpenElement(264, "legend");
                __builder.AddAttribute(265, "class", "iss-form-fieldset-legend");
                __builder.AddContent(266, DefaultTextLegend);
                __builder.CloseElement();
                __builder.AddMarkupContent(267, "\r\n            ");
                __builder.OpenElement(268, "div");
                __builder.AddAttribute(269, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.OpenElement(270, "div");
                __builder.AddAttribute(271, "class", "col-md-12 iss-form-col-align-start");
                __builder.OpenElement(272, "span");
                __builder.AddAttribute(273, "class", "iss-form-span-block");
                __builder.AddMarkupContent(274, "<label class=\"iss-form-checkbox-padding-none\" for=\"AlertSendTextMessageInd\">\r\n                            Send this Notification to Text Subscribers?\r\n                        </label>\r\n                        ");
                // Checkbox two-way bound to IsTextingEnabledOverride. It does not hide the subject
                // and message inputs below, which render whatever its value.
                __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikCheckBox<bool>>(275);
                __builder.AddAttribute(276, "Enabled", true);
                __builder.AddAttribute(277, "Id", "AlertSendTextMessageInd");
                __builder.AddAttribute(278, "Value", oAlertMsg.IsTextingEnabledOverride);
                __builder.AddAttribute(279, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.IsTextingEnabledOverride = __value, oAlertMsg.IsTextingEnabledOverride)));
                __builder.AddAttribute(280, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<bool>>)(() => oAlertMsg.IsTextingEnabledOverride));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(281, "\r\n            ");
                __builder.OpenElement(282, "div");
                __builder.AddAttribute(283, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.OpenElement(284, "div");
                __builder.AddAttribute(285, "class", "col-md-6 iss-form-col-align-start");
                // In read-only mode TextSubject is printed as plain text under a label styled as
                // read-only; otherwise an auto-sizing text area edits it. The message column
                // beside it follows the same pattern with IsTextMessageReadonly, and the two flags
                // are independent.
                if (IsTextSubjectReadonly)
                {
                    __builder.AddMarkupContent(286, "<p class=\"iss-form-field-label-readonly\">Subject for Text Subscribers:</p>");
                    __builder.AddContent(287, oAlertMsg.TextSubject);
                }
                else
                {
                    __builder.AddMarkupContent(288, "<p class=\"iss-form-field-label\"><label for=\"AmAlertTextSubject\">Subject for Text Subscribers:</label></p>\r\n                        ");
                    __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikTextArea>(289);
                    __builder.AddAttribute(290, "Id", "AmAlertTextSubject");
                    __builder.AddAttribute(291, "AutoSize", true);
                    __builder.AddAttribute(292, "Enabled", true);
                    // The angle brackets are part of an attribute value, so they show as literal
                    // characters in the empty box.
                    __builder.AddAttribute(293, "Placeholder", "<Subject for Text Subscribers>");
                    __builder.AddAttribute(294, "Value", oAlertMsg.TextSubject);
                    __builder.AddAttribute(295, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.TextSubject = __value, oAlertMsg.TextSubject)));
                    __builder.AddAttribute(296, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => oAlertMsg.TextSubject));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(297, "\r\n                ");
                __builder.OpenElement(298, "div");
                __builder.AddAttribute(299, "class", "col-md-6 iss-form-col-align-start");
                if (IsTextMessageReadonly)
                {
                    __builder.AddMarkupContent(300, "<p class=\"iss-form-field-label-readonly\">Message Details for Text Subscribers:</p>");
                    __builder.AddContent(301, oAlertMsg.TextMessage);
                }
                else
                {
                    __builder.AddMarkupContent(302, "<p class=\"iss-form-field-label\"><label for=\"AmAlertTextMessage\">Message Details for Text Subscribers:</label></p>\r\n                        ");
                    __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikTextArea>(303);
                    __builder.AddAttribute(304, "Id", "AmAlertTextMessage");
                    __builder.AddAttribute(305, "AutoSize", true);
                    __builder.AddAttribute(306, "Enabled", true);
                    __builder.AddAttribute(307, "Placeholder", "<Message for Text Subscribers>");
                    __builder.AddAttribute(308, "Value", oAlertMsg.TextMessage);
                    __builder.AddAttribute(309, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.TextMessage = __value, oAlertMsg.TextMessage)));
                    __builder.AddAttribute(310, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => oAlertMsg.TextMessage));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            // The template name section needs a service that uses templates and a non-blank
            // TemplateName. The editable box below is bound to that same TemplateName. Clearing it
            // to blank or whitespace therefore removes the whole section on the next render, and
            // it returns only once a non-blank name is set again.
            if (oAlertMsg is not null && oAlertMsg.IsServiceUsingTemplates && !string.IsNullOrWhiteSpace(oAlertMsg.TemplateName))
            {
                __builder.OpenElement(311, "div");
                __builder.AddAttribute(312, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.OpenElement(313, "div");
                __builder.AddAttribute(314, "class", "col-md-12 iss-form-col-align-start");
                __builder.OpenElement(315, "fieldset");
                __builder.AddAttribute(316, "class", "iss-form-fieldset");
                __builder.AddMarkupContent(317, "<legend class=\"iss-form-fieldset-legend\">Template Name Being Used for the Message</legend>\r\n                ");
                __builder.OpenElement(318, "div");
                __builder.AddAttribute(319, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.OpenElement(320, "div");
                __builder.AddAttribute(321, "class", "col-md-6 iss-form-col-align-start");
                // IsSocketLabsTemplateNameReadonly chooses between plain text and an editable box
                // that is two-way bound to TemplateName.
                if (IsSocketLabsTemplateNameReadonly)
                {
                    __builder.AddMarkupContent(322, "<p class=\"iss-form-field-label-readonly\">Selected Template Name:</p>");
                    __builder.AddContent(323, oAlertMsg.TemplateName);
                }
                else
                {
                    __builder.AddMarkupContent(324, "<p class=\"iss-form-field-label\"><label for=\"AmSlTemplate\">SocketLabs Template*:</label></p>\r\n                        ");
                    __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikTextBox>(325);
                    __builder.AddAttribute(326, "Placeholder", "<No Template Selected. Load Templates and select from List below OR Select a Message Type that uses a default template>.>");
                    __builder.AddAttribute(327, "Enabled", true);
                    __builder.AddAttribute(328, "Id", "AmSlTemplate");
                    __builder.AddAttribute(329, "Value", oAlertMsg.TemplateName);
                    __builder.AddAttribute(330, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.TemplateName = __value, oAlertMsg.TemplateName)));
                    __builder.AddAttribute(331, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => oAlertMsg.TemplateName));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(332, "\r\n                ");
                __builder.OpenElement(333, "div");
                __builder.AddAttribute(334, "class", "col-md-6 iss-form-col-align-start");
                // The mailing id box appears only when IsMailingIdDisplayed is true and is two-way
                // bound to oAlertMsg.MailingId.
                if (IsMailingIdDisplayed)
                {
                    __builder.AddMarkupContent(335, "<p class=\"iss-form-field-label\"><label for=\"AmSlMailingId\">SocketLabs Mailing Id:</label></p>\r\n                        ");
                    __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikTextBox>(336);
                    __builder.AddAttribute(337, "Placeholder", " <defaults to Subject when not entered>");
                    __builder.AddAttribute(338, "Id", "AmSlMailingId");
                    __builder.AddAttribute(339, "Value", oAlertMsg.MailingId);
                    __builder.AddAttribute(340, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => oAlertMsg.MailingId = __value, oAlertMsg.MailingId)));
                    __builder.AddAttribute(341, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<string>>)(() => oAlertMsg.MailingId));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            // Recipient grid over oAlertMsg.LiDistributionList, shown when IsDistListVisible()
            // returns true. It is read-only (EditMode None), sortable on several columns at once,
            // filterable by menu, and scrollable within half the viewport height.
            // OnStateInitHandlerDistList receives the grid state when the grid initialises.
            if (IsDistListVisible())
            {
                __builder.OpenElement(342, "div");
                __builder.AddAttribute(343, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.OpenElement(344, "div");
                __builder.AddAttribute(345, "class", "col-md-12 iss-form-col-align-start");
                __builder.AddMarkupContent(346, "<span class=\"iss-form-section-label-w100\">Select One or more subscribers from  distribution list</span>\r\n                ");
                __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikGrid<WebBulkRecipient>>(347);
                __builder.AddAttribute(348, "Data", oAlertMsg.LiDistributionList);
                __builder.AddAttribute(349, "EditMode", global::Telerik.Blazor.GridEditMode.None);
                __builder.AddAttribute(350, "Reorderable", true);
                __builder.AddAttribute(351, "FilterMode", global::Telerik.Blazor.GridFilterMode.FilterMenu);
                __builder.AddAttribute(352, "Pageable", false);
                __builder.AddAttribute(353, "Resizable", true);
                __builder.AddAttribute(354, "SortMode", global::Telerik.Blazor.SortMode.Multiple);
                __builder.AddAttribute(355, "Sortable", true);
                __builder.AddAttribute(356, "Width", "100%");
                __builder.AddAttribute(357, "Height", "50vh");
                __builder.AddAttribute(358, "ScrollMode", global::Telerik.Blazor.GridScrollMode.Scrollable);
                __builder.AddAttribute(359, "OnStateInit", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Telerik.Blazor.Components.GridStateEventArgs<WebBulkRecipient>>(this, args => OnStateInitHandlerDistList(args)));
                // Page and PageSize are two-way bound to GridCurrentPageDlCurrent and
                // GridPageSizeDlCurrent. The pager settings below take their sizes and button
                // count from the base class.
                __builder.AddAttribute(360, "PageSize", GridPageSizeDlCurrent);
                __builder.AddAttribute(361, "PageSizeChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => GridPageSizeDlCurrent = __value, GridPageSizeDlCurrent)));
                __builder.AddAttribute(362, "Page", GridCurrentPageDlCurrent);
                __builder.AddAttribute(363, "PageChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => GridCurrentPageDlCurrent = __value, GridCurrentPageDlCurrent)));
                __builder.AddAttribute(364, "GridSettings", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenComponent<global::Telerik.Blazor.Components.GridPagerSettings>(365);
                    __builder2.AddAttribute(366, "InputType", global::Telerik.Blazor.PagerInputType.Input);
                    __builder2.AddAttribute(367, "PageSizes", GridPageSizeOptionsDlCurrent);
                    __builder2.AddAttribute(368, "ButtonCount", GridButtonCntDlCurrent);
                    __builder2.CloseComponent();
                }
                ));
                __builder.AddAttribute(369, "GridColumns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    // Selection column. Its header holds an X icon button wired to ClearSelected,
                    // and each row shows a checkbox for IsSelected.
                    __builder2.OpenComponent<global::Telerik.Blazor.Components.GridColumn>(370);
                    __builder2.AddAttribute(371, "Field", "IsSelected");
                    __builder2.AddAttribute(372, "Visible", true);
                    __builder2.AddAttribute(373, "Title", "Sel");
                    __builder2.AddAttribute(374, "Width", "150px");
                    __builder2.AddAttribute(375, "HeaderTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(376);
                        __builder3.AddAttribute(377, "Class", "telerik-blazor k-button k-button-solid k-rounded-md k-button-rectangle k-button-md k-button-solid-base k-icon-button");
                        // TypeCheck only fixes the static type of the icon argument as object; the
                        // value passed is the X icon.
                        __builder3.AddAttribute(378, "Icon", RuntimeHelpers.TypeCheck<object>(Telerik.SvgIcons.SvgIcon.X));
                        __builder3.AddAttribute(379, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, ClearSelected));
                        __builder3.CloseComponent();
                        __builder3.AddMarkupContent(380, "\r\n                                ");
                        __builder3.AddMarkupContent(381, "<span>Selected</span>");
                    }
                    ));
                    // Each row's context is cast to WebBulkRecipient. The checkbox Value is one
                    // way, so ticking it only calls OnSelectionChange with the new value and that
                    // row. The box shows the new state only if the handler updates IsSelected. The
                    // checkboxes are disabled while IsViewingRecipientsOnly() is true.
                    __builder2.AddAttribute(382, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder3) => {
                        var oItem = context as WebBulkRecipient;
                        __builder3.OpenComponent<global::Telerik.Blazor.Components.TelerikCheckBox<bool>>(383);
                        __builder3.AddAttribute(384, "Enabled", !IsViewingRecipientsOnly());
                        __builder3.AddAttribute(385, "Value", oItem.IsSelected);
                        __builder3.AddAttribute(386, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, value => OnSelectionChange(value, oItem)));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(387, "\r\n                        ");
                    __builder2.OpenComponent<global::Telerik.Blazor.Components.GridColumn>(388);
                    __builder2.AddAttribute(389, "Field", "IsTextNumber");
                    __builder2.AddAttribute(390, "Title", "Text List?");
                    __builder2.AddAttribute(391, "Editable", false);
                    __builder2.AddAttribute(392, "Width", "150px");
                    // Shows a large check icon for recipients whose IsTextNumber is true and
                    // leaves the cell empty otherwise.
                    __builder2.AddAttribute(393, "Template", (Microsoft.AspNetCore.Components.RenderFragment<object>)((context) => (__builder3) => {
                        if ((context as WebBulkRecipient).IsTextNumber)
                        {
                            __builder3.OpenComponent<global::Telerik.Blazor.Components.TelerikSvgIcon>(394);
                            __builder3.AddAttribute(395, "Icon", Telerik.SvgIcons.SvgIcon.Check);
                            __builder3.AddAttribute(396, "Size", "lg");
                            __builder3.AddAttribute(397, "Class", "iss-grid-check-col");
                            __builder3.CloseComponent();
                        }
                    }
                    ));
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(398, "\r\n                        ");
                    __builder2.OpenComponent<global::Telerik.Blazor.Components.GridColumn>(399);
                    __builder2.AddAttribute(400, "Field", "FriendlyName");
                    __builder2.AddAttribute(401, "Title", "Friendly Name");
                    // The Friendly Name column's visibility follows IsFriendlyNameVisible on each
                    // render.
                    __builder2.AddAttribute(402, "Visible", IsFriendlyNameVisible);
                    __builder2.AddAttribute(403, "Editable", false);
                    __builder2.AddAttribute(404, "Width", "350px");
                    __builder2.CloseComponent();
                    __builder2.AddMarkupContent(405, "\r\n                        ");
                    __builder2.OpenComponent<global::Telerik.Blazor.Components.GridColumn>(406);
                    __builder2.AddAttribute(407, "Field", "Email");
                    __builder2.AddAttribute(408, "Title", "Email");
                    __builder2.AddAttribute(409, "Editable", false);
                    __builder2.AddAttribute(410, "Width", "350px");
                    __builder2.CloseComponent();
                }
                ));
                __builder.AddComponentReferenceCapture(411, (__value) => {
                    // Keeps the grid instance in GridDataDlCurrentRef for base-class code.
                    GridDataDlCurrentRef = (global::Telerik.Blazor.Components.TelerikGrid<WebBulkRecipient>)__value;
                }
                );
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            // Action row with Send and Clear, rendered on every pass whatever the flags.
            __builder.OpenElement(412, "div");
            __builder.AddAttribute(413, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
            __builder.OpenElement(414, "div");
            __builder.AddAttribute(415, "class", "col-md-12 iss-form-col-align-start");
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(416);
            __builder.AddAttribute(417, "ButtonType", global::Telerik.Blazor.ButtonType.Submit);
            __builder.AddAttribute(418, "ThemeColor", "primary");
            __builder.AddAttribute(419, "Class", "iss-comp-tb");
            __builder.AddAttribute(420, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, BtnSubmitForm));
            // Send is disabled while a send is in progress or while IsSendAlertEnabled is false.
            // Example: IsSendingAlert true gives a disabled button, a visible small loader and the
            // text "Sending Notification ...". IsSendingAlert false with IsSendAlertEnabled true
            // gives an enabled "Send" and a hidden loader. BtnSubmitForm handles the click.
            __builder.AddAttribute(421, "Enabled", !IsSendingAlert && IsSendAlertEnabled);
            __builder.AddAttribute(422, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<global::Telerik.Blazor.Components.TelerikLoader>(423);
                __builder2.AddAttribute(424, "Visible", IsSendingAlert);
                __builder2.AddAttribute(425, "ThemeColor", "light");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(426, "\r\n                ");
                __builder2.AddContent(427, IsSendingAlert ? "Sending Notification ..." : "Send");
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(428, "\r\n            ");
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(429);
            __builder.AddAttribute(430, "ButtonType", global::Telerik.Blazor.ButtonType.Button);
            __builder.AddAttribute(431, "Title", "Clear all data from the form");
            // Clear has no Enabled setting, so it stays clickable even during a send. BtnClearForm
            // handles the click.
            __builder.AddAttribute(432, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, BtnClearForm));
            __builder.AddAttribute(433, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(434, "Clear");
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();

            // Template gallery for services that use templates, placed below the action buttons. A
            // one-column spacer on each side frames a ten-column area that holds the cards.
            if (oAlertMsg?.IsServiceUsingTemplates ?? false)
            {
                __builder.OpenElement(435, "div");
                __builder.AddAttribute(436, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.OpenElement(437, "div");
                __builder.AddAttribute(438, "class", "row w-100 pt-md-1 pb-md-2 px-md-1");
                __builder.AddMarkupContent(439, "<div class=\"col-md-1 iss-form-col-align-start\"></div>\r\n                ");
                __builder.OpenElement(440, "div");
                __builder.AddAttribute(441, "class", "col-md-10 iss-form-col-align-start");
                __builder.AddMarkupContent(442, "<p class=\"iss-form-field-label-bold\"><label>Select a SocketLabs Template: [Press button to Load Custom Templates]):</label></p>\r\n                    ");
                __builder.OpenElement(443, "div");
                __builder.AddAttribute(444, "class", "k-card-deck flex-center flex-wrap");
                // With no selected service, or no loaded template list (null or empty),
                // TemplateUserMessage is shown in the failed-status style instead of cards.
                if (SelectedWebService is null || SelectedWebService.LiSlTemplates is null || SelectedWebService.LiSlTemplates.Count == 0)
                {
                    __builder.OpenElement(445, "span");
                    __builder.AddAttribute(446, "class", "iss-status-message-failed");
                    __builder.AddContent(447, TemplateUserMessage);
                    __builder.CloseElement();
                }
                else
                {
                    // One 250px card per template, in list order, with name, formatted update date
                    // and thumbnail image. Every card reuses the same sequence numbers, which
                    // Blazor allows for content produced by a loop. With no keys set, cards are
                    // matched by position, so a reordered list updates the existing cards in
                    // place.
                    foreach (var oItem in SelectedWebService.LiSlTemplates)
                    {
                        __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikCard>(448);
                        __builder.AddAttribute(449, "Width", "250px");
                        __builder.AddAttribute(450, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                            __builder2.OpenComponent<global::Telerik.Blazor.Components.CardBody>(451);
                            __builder2.AddAttribute(452, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                __builder3.OpenComponent<global::Telerik.Blazor.Components.CardTitle>(453);
                                __builder3.AddAttribute(454, "Class", "iss-card-center");
                                __builder3.AddAttribute(455, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                    __builder4.AddContent(456, oItem.Name);
                                }
                                ));
                                __builder3.CloseComponent();
                                __builder3.AddMarkupContent(457, "\r\n                                        ");
                                __builder3.OpenComponent<global::Telerik.Blazor.Components.CardSubTitle>(458);
                                __builder3.AddAttribute(459, "Class", "iss-card-center");
                                __builder3.AddAttribute(460, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                    __builder4.AddContent(461, oItem.UpdatedDateFormatted);
                                }
                                ));
                                __builder3.CloseComponent();
                                __builder3.AddMarkupContent(462, "\r\n                                        ");
                                __builder3.OpenComponent<global::Telerik.Blazor.Components.CardImage>(463);
                                __builder3.AddAttribute(464, "Class", "iss-card-center");
                                __builder3.AddAttribute(465, "Src", RuntimeHelpers.TypeCheck<System.String>(oItem.ThumbnailUrl));
                                __builder3.CloseComponent();
                            }
                            ));
                            __builder2.CloseComponent();
                            __builder2.AddMarkupContent(466, "\r\n                                    ");
                            __builder2.OpenComponent<global::Telerik.Blazor.Components.CardActions>(467);
                            __builder2.AddAttribute(468, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                __builder3.OpenComponent<global::Telerik.Blazor.Components.TelerikButton>(469);
                                __builder3.AddAttribute(470, "FillMode", "flat");
                                // The Select button captures this iteration's oItem, so each card
                                // passes its own template to OnClickSelectTemplate.
                                __builder3.AddAttribute(471, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, args => OnClickSelectTemplate(oItem)));
                                __builder3.AddAttribute(472, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                    __builder4.AddContent(473, "Select");
                                }
                                ));
                                __builder3.CloseComponent();
                            }
                            ));
                            __builder2.CloseComponent();
                        }
                        ));
                        __builder.CloseComponent();
                    }
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(474, "\r\n                <div class=\"col-md-1 iss-form-col-align-start\"></div>");
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Closes the outer container opened before the top row.
            __builder.CloseElement();
            __builder.AddMarkupContent(475, "\r\n       \r\n\r\n");
            // One tooltip serves every element with class tooltip-target. Each such span's title,
            // set from base-class help text, becomes its tooltip. It sits after the container, so
            // it covers all sections.
            __builder.OpenComponent<global::Telerik.Blazor.Components.TelerikTooltip>(476);
            __builder.AddAttribute(477, "TargetSelector", ".tooltip-target");
            __builder.CloseComponent();
        }
    }
}
