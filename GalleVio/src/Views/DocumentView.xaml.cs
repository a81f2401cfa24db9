/*
 * Shows a workflow document as a column of read-only controls built from its form definition. The
 * constructor binds a DocumentViewModel made from the owning page and this view. SetDocumentForm
 * then walks every tab and field of the form and, for each field id that has a value in the page's
 * document model, appends a caption and a disabled control to FieldsStack. It reads
 * Page.DocumentModel, so that model must be loaded before the call.
 */
using Components;
using Core;
using Core.Common;
using GalleVio.Extensions;
using GalleVio.Pages.Workflow;
using GalleVio.ViewModels;
using GalleVio.Views;
using Service.Models.Workflow;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalleVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentView : ISBasePageView
    {
        DocumentViewModel _viewModel;
        /// <summary>
        /// Kept so SetDocumentForm can read the field values from the page's document model.
        /// </summary>
        PostDetailPage Page;
        public DocumentView(PostDetailPage page)
        {
            Page = page;

            InitializeComponent();
            // The view model gets both the page and this view, and it is created after
            // InitializeComponent.
            BindingContext = _viewModel = new DocumentViewModel(page, this);
        }

        public override void SetupContent()
        {
            base.SetupContent();
            // Assigned after the base call, so MainContent is what ends up shown whatever the base
            // method set.
            Content = MainContent;
        }

        public void SetDocumentForm(DocumentFormModel documentForm)
        {
            if (documentForm.UiComponent.Tabs != null)
            {
                // Counts only fields that were actually shown, across all tabs and not reset per
                // tab, so only the very first caption gets no top margin.
                int count = 0;
                foreach (TabDocumentForm tab in documentForm.UiComponent.Tabs)
                {
                    if (tab.Fields != null)
                    {
                        foreach (FieldDocumentForm field in tab.Fields)
                        {
                            try
                            {
                                // Fields with no stored value are skipped entirely. A field whose
                                // TypeUI matches no case below still gets its caption and still
                                // advances count.
                                if (Page.DocumentModel.ViewModel.ContainsKey(field.Id))
                                {
                                    // Example margins: the first shown caption gets a top margin
                                    // of 0, each later one gets 15.
                                    this.FieldsStack.Children.Add(new ISLabel
                                    {
                                        Text = field.Caption,
                                        Margin = count == 0 ? new Thickness(5, 0, 0, 0) : new Thickness(5, 15, 0, 0)
                                    });

                                    switch (field.TypeUI)
                                    {
                                        case "date":
                                            // A stored date on or before 1 January 1900 is shown
                                            // as an empty locked text box rather than a picker, so
                                            // placeholder dates never display as real values. A
                                            // document read back from the offline cache holds the
                                            // date as text, which is converted too; a value that is
                                            // neither throws, and the outer catch then logs and skips
                                            // only this field, leaving its caption already added.
                                            if (Convert.ToDateTime(Page.DocumentModel.ViewModel[field.Id]) > new DateTime(1900, 01, 01))
                                                this.FieldsStack.Children.Add(new ISDatePicker
                                                {
                                                    Date = Convert.ToDateTime(Page.DocumentModel.ViewModel[field.Id]),
                                                    IsDisabled = true
                                                });
                                            else
                                                this.FieldsStack.Children.Add(new ISEntry
                                                {
                                                    Text = "",
                                                    IsDisabled = true
                                                });
                                            break;
                                            
                                        case "input":
                                        case "comboValue":
                                            // If the stored value is null, this throws, and the
                                            // outer catch skips the field after its caption.
                                            var value = Page.DocumentModel.ViewModel[field.Id].ToString();
                                            SelectObject parseValue = null;
                                            try
                                            {
                                                // If deserializing the value as a SelectObject
                                                // throws, parseValue stays null and the raw text is
                                                // shown instead.
                                                parseValue = JSON.Deserialize<SelectObject>(Page.DocumentModel.ViewModel[field.Id]);
                                            }
                                            catch { }

                                            this.FieldsStack.Children.Add(new ISEntry
                                                {
                                                    Text = parseValue != null ? parseValue.Name : value,
                                                    IsDisabled = true
                                                });
                                            break;
                                    }
                                    // Placed inside the ContainsKey branch, so skipped fields
                                    // don't advance it.
                                    count++;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Only the message is logged. Later fields and tabs continue to be
                                // processed.
                                Logger.Write(LogLevel.ERROR, ex.Message);
                            }
                        }
                    }
                }
            }
        }
    }
}
