/*
 * Rows bind FIO and PostNm of ContactDetailInfo. On every appearing the page masks itself while
 * the address book refresh runs. The callback then reads the stored ContactsLink record with ID 0
 * and deserializes it into the list, hiding the mask on every path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components;
using Core;
using Core.Common;
using Logic.DBContext;
using Logic.Link;
using Service.Models;
using Service.Models.Link;
using Xamarin.Forms;

namespace GalleVio.Pages.Info
{
    /// <summary>
    /// The address book: each time the page appears LinkEnv.GetAddressBook refreshes the cached
    /// book (server or demo data), which is then read back from the cache and listed.
    /// </summary>
    public class ContactsPage : ISBaseContentPage
    {
        public CollectionView ContactsList;

        public ContactsPage() : base()
        {
            PageTitle = Lang.Text("Контакти", "Контакты");
            // EmptyView shows when ItemsSource is null or empty, so it covers both a missing
            // record and an empty book.
            ContactsList = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                EmptyView = Lang.Text("Контакти відсутні", "Контакты отсутствуют"),
                ItemTemplate = new DataTemplate(() =>
                {
                    var fio = new ISLabel { FontSize = 15, FontAttributes = FontAttributes.Bold };
                    fio.SetBinding(Label.TextProperty, nameof(ContactDetailInfo.FIO));
                    var post = new ISLabel { FontSize = 13 };
                    post.SetBinding(Label.TextProperty, nameof(ContactDetailInfo.PostNm));
                    return new StackLayout { Padding = new Thickness(20, 8), Spacing = 2, Children = { fio, post } };
                })
            };
            PageContent = ContactsList;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowMask();
            LinkEnv.Instance().GetAddressBook((error, obj) => Device.BeginInvokeOnMainThread(async () =>
            {
                // A refresh error shows its message and leaves the previous list in place.
                if (error)
                {
                    HideMask();
                    ShowMessage(Errors.Error, obj?.ToString());
                    return;
                }
                try
                {
                    var item = (await StoreItemDBContext.Instance().getRecordsAsync()).FirstOrDefault(i => i.RTYPE == StoreType.ContactsLink && i.ID == 0);
                    // When no stored record is found, ItemsSource becomes null and the EmptyView
                    // text shows.
                    ContactsList.ItemsSource = item == null ? null : JSON.Deserialize<List<ContactDetailInfo>>(item.data);
                }
                catch (Exception ex)
                {
                    // Failures reading the store or parsing the JSON are logged and reported as a
                    // generic processing error, and the mask is still hidden below.
                    Logger.LogException("ContactsPage", ex);
                    ShowMessage(Errors.Error, Errors.DataProcessingError);
                }
                HideMask();
            }));
        }
    }
}
