/*
 * Main menu page. The header carries three icons and the body is a MainMenuView, which receives
 * this page's appearing and disappearing calls. IsDissabledForm works as a lock: each navigating
 * handler returns at once when it is set, and sets it before starting navigation. The back button
 * clears it, and so do a failed structural-unit switch and a failed server logout. Choosing a
 * structural unit sends it to the server and then runs SetLogin, which rebuilds the local database
 * name and reloads the user. Exit clears the current user's unit data, resets the database path
 * and returns to the root page.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Components;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Core;
using GalleVio.Pages.Documents;
using GalleVio.Pages.Login;
using GalleVio.Pages.StructUnits;
using GalleVio.Pages.Info;
using System.Net;
using Xamarin.Essentials;
using GalleVio.Style;
using GalleVio.Language;

namespace GalleVio.Pages.Desktop
{
    public class MainMenuPage : ISBaseContentPage
    {
        /// <summary>
        /// Built in SetView from the constructor. It must exist before OnAppearing, which forwards
        /// to it without a null check.
        /// </summary>
        public GalleVio.Views.MainMenuView ViewMainMenu;
        /// <summary>
        /// Kept as fields holding what AddHeaderIcon returns, so the header buttons can be reached
        /// after construction.
        /// </summary>
        public ImageButton DiagramIcon, StructUnitsIcon, SynchronizationIcon;
        public MainMenuPage()
        {
            SetHeaderBackButton(false);
            SetHeaderMenuButton(true);
            DiagramIcon = AddHeaderIcon(ImageSource.FromResource("GalleVio.Images.menu.process.png"), DiagramIcon_Click);
            StructUnitsIcon = AddHeaderIcon(ImageSource.FromResource("GalleVio.Images.menu.projects.png"), StructUnitsIcon_Click);
            SynchronizationIcon = AddHeaderIcon(ImageSource.FromResource("GalleVio.Images.icon.down.png"), SynchronizationIcon_Click);
            SetView();
        }

        /// <summary>
        /// Reapplies the background and the logo from StyleColor and the shared
        /// ISBaseContentPage.Logo, so the page shows whatever those hold when this is called.
        /// </summary>
        public void SetTheme()
        {
            BackgroundColor = StyleColor.MainBack;
            LogoImage.Source = ISBaseContentPage.Logo;
        }

        protected override bool OnBackButtonPressed()
        {
            // Any back press unlocks the form, whether or not a page is popped afterwards.
            IsDissabledForm = false;

            // With the slide menu open, back closes the menu instead of navigating. It slides the
            // menu to x = 0 over 150 ms, and the continuation then hides it and removes its two
            // gesture recognizers. The continuation may run off the UI thread, so the changes are
            // posted back to the main thread.
            if (SlideMenu.IsOpen == true)
            {
                SlideMenu.TranslateTo(0, 0, 150, Easing.Linear).
                ContinueWith(p =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SlideMenu.Opacity = 0;
                        SlideMenu.IsOpen = false;
                        _gridBack.IsVisible = false;
                        _gridBack.GestureRecognizers.Remove(tapGridForOpenMenu);
                        _gridBack.GestureRecognizers.Remove(leftSwipeGesture);
                    });
                });
            }
            else
                Navigation.PopToRootAsync();

            // Returning true marks the press as handled, so the platform's default back action
            // does not also run.
            return true;
        }

        protected override void ChangeLanguage()
        {            
            base.ChangeLanguage();
        }

        void SetView()
        {
            // The view gets a reference to this page.
            ViewMainMenu = new Views.MainMenuView(this);

            StackLayout MainMenuContainer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    ViewMainMenu,
                }
            };

            StackLayout scroll = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { MainMenuContainer }
            };

            PageContent = scroll;
        }

        protected override void SlideButton_Click(object sender)
        {
            // The base handler runs before the lock check, so it runs even when the form is
            // locked.
            base.SlideButton_Click(sender);

            if (IsDissabledForm)
                return;

            // Set before the switch. A TypeStr that matches no case leaves the form locked until
            // the back button clears it.
            IsDissabledForm = true;

            ISSlideButton slideButton = sender as ISSlideButton;
            if (slideButton != null)
            {
                switch (slideButton.TypeStr)
                {
                    case "Settings":
                        Navigation.PushAsync(ISBaseContentPage.SettingsPage, true);
                        break;
                    case "AboutApplication":
                        Navigation.PushAsync(new AboutApplicationPage(), true);
                        break;
                    case "Contacts":
                        Navigation.PushAsync(new ContactsPage(), true);
                        break;
                    case "StructUnit":
                        // The selector page gets the cached StructuralUnits list. Its callback
                        // receives the selector page itself as objStructUnit and reads the chosen
                        // unit from its SelectedItem.
                        Navigation.PushAsync(new SelectStructUnitPage(SelectStructUnitPage.StructuralUnits, (bool errorStructUnit, object objStructUnit) =>
                        {
                            SelectStructUnitPage pageStruct = objStructUnit as SelectStructUnitPage;

                            if (pageStruct == null)
                            {
                                ShowMessage(Errors.Error, "SelectStructUnitPage = null");
                                return;
                            }

                            // The selector's mask stays up for the whole server call and is
                            // removed in the main-thread continuation.
                            pageStruct.ShowMask();

                            Core.Common.StructuralUnit structUnit = pageStruct.SelectedItem;

                            // The result callback may arrive on a worker thread, so everything it
                            // does to the UI is posted to the main thread.
                            Authorization.Auth.Instance().SetUserInfoS(structUnit, (bool error2, object responce2) =>
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    pageStruct.HideMask();

                                    if (!error2)
                                    {
                                        // On success the chosen unit's Rcd and Name become the
                                        // current user's unit. The selector page is passed on so
                                        // that SetLogin hides its mask and pops it.
                                        Core.Common.CurentUser.CdSte = structUnit.Rcd;
                                        Core.Common.CurentUser.CdSteName = structUnit.Name;
                                        SetLogin(Core.Common.CurentUser.CdSte, pageStruct);
                                    }
                                    else
                                    {
                                        IsDissabledForm = false;
                                        // On error the user keeps the previous unit, the form is
                                        // unlocked, and the message appears on the selector page.
                                        pageStruct.ShowMessage(Errors.Error, responce2.ToString());
                                    }
                                });

                            });

                        }), true);
                        break;
                    case "Apps":
                        Navigation.PushAsync(new AppsPage(), true);
                        break;
                    case "Exit":             
                            // Only an online login logs out on the server; every other type
                            // just resets local state.
                            if (Core.Common.CurentUser.authType == Core.Common.AuthType.Login)
                            {

                                // Masks the page during the server logout. Both outcomes below
                                // hide the mask again on the main thread.
                                ShowMask();

                                Authorization.Auth.Instance().Exit(new Events.ModifyObjDelegate((bool errorExit, object resExit) =>
                                {
                                    if (!errorExit)
                                    {
                                        // The user's unit state is cleared inside the callback
                                        // before any UI work, and only when the server reports
                                        // success.
                                        Core.Common.CurentUser.isSet = false;
                                        Core.Common.CurentUser.CdSte = 0;
                                        Core.Common.CurentUser.CdSteName = string.Empty;

                                        // Dropping the cached unit list means the next selector
                                        // page receives null. The database path is reset only
                                        // after CdSte has gone back to 0.
                                        SelectStructUnitPage.StructuralUnits = null;
                                        DBAddPage.SetDatabasePath();

                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            if (SlideMenu.IsOpen == true)
                                            {
                                                SlideMenu.TranslateTo(0, 0, 150, Easing.Linear).
                                                ContinueWith(p =>
                                                {
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        SlideMenu.Opacity = 0;
                                                        SlideMenu.IsOpen = false;
                                                        _gridBack.IsVisible = false;
                                                        _gridBack.GestureRecognizers.Remove(tapGridForOpenMenu);
                                                        _gridBack.GestureRecognizers.Remove(leftSwipeGesture);
                                                    });
                                                });
                                            }

                                            HideMask();
                                            Navigation.PopToRootAsync();
                                        });
                                    }
                                    else
                                    {
                                        // On a failed logout the mask is hidden, the form unlocked and
                                        // the error shown; the user stays logged in.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            HideMask();
                                            IsDissabledForm = false;
                                            ShowMessage(Errors.Error, resExit.ToString());
                                        });
                                    }
                                }));
                            }
                            else
                           {

                            // Non-online branch. The close animation is started but not awaited,
                            // so the user reset and the pop below run while it plays. No mask or
                            // server call is involved.
                            if (SlideMenu.IsOpen == true)
                            {
                                SlideMenu.TranslateTo(0, 0, 150, Easing.Linear).
                                ContinueWith(p =>
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        SlideMenu.Opacity = 0;
                                        SlideMenu.IsOpen = false;
                                        _gridBack.IsVisible = false;
                                        _gridBack.GestureRecognizers.Remove(tapGridForOpenMenu);
                                        _gridBack.GestureRecognizers.Remove(leftSwipeGesture);
                                    });
                                });
                            }

                            // The same reset as the online branch, done at once here.
                            Core.Common.CurentUser.isSet = false;
                            Core.Common.CurentUser.CdSte = 0;
                            Core.Common.CurentUser.CdSteName = string.Empty;

                            SelectStructUnitPage.StructuralUnits = null;
                            DBAddPage.SetDatabasePath();

                            Navigation.PopToRootAsync();

                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Called after a structural unit is chosen. It switches the app to a database tied to
        /// server, user, firm and unit, then loads the user from offline storage or the server and
        /// closes the page given in page.
        /// </summary>
        void SetLogin(long CdSte = 0, ISBaseContentPage page = null)
        {
            // Builds the name from the ServerURL host with dots turned into underscores, the user
            // id, FirmID, and the unit code when it is above 0. For example, host a.b.com, user
            // u1, firm 7 and CdSte 42 give a_b_com_u1_7_42.db. With CdSte 0 the result is
            // a_b_com_u1_7.db. An empty ServerURL makes the Uri constructor throw a
            // UriFormatException.
            Core.Config.Values["DataBaseName"] = new Uri(Preferences.Get("ServerURL", "")).Host.Replace(".", "_") + "_" + Core.Common.CurentUser.userid + "_" + Config.Values["FirmID"].ToString() + (CdSte > 0 ? ("_" + CdSte.ToString()) : "") + ".db";
            Core.Config.Save();
            DBAddPage.SetDatabasePath();

            // The login runs on a worker thread. The GetLoginOffline callback receives an Autorize
            // object for an offline login, and anything else means the online path.
            Task.Run(async () =>
            {
                await Authorization.Auth.Instance().GetLoginOffline(new Events.ModifyObjDelegate((bool errorOf, object objOf) =>
                {
                    //if offline login
                    if (objOf is Core.Common.Autorize user)
                    {
                        // Marks the session as non-demo, stamps the update time and records the
                        // offline user, then saves the config.
                        Preferences.Set("IsDemo", false);
                        Config.Values["LastUpdateDate"] = DateTime.Now;
                        Config.Values["OfflineUser"] = Core.Common.CurentUser.userid;
                        Config.Save();

                        // AutorizeUser is replaced before SetOfflineUser stores it. That store
                        // runs in a separate, unawaited task, so the UI close below does not wait
                        // for it.
                        Authorization.Auth.Instance().AutorizeUser = user;

                        Task.Run(async () =>
                        {
                            await Authorization.Auth.Instance().SetOfflineUser(user);
                        });

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Hides the mask of the page that started the login (the selector
                            // page), or this page's own mask when none was passed.
                            if (page != null)
                                page.HideMask();
                            else HideMask();

                            IsDissabledForm = true;
                            Navigation.PopAsync();
                        });
                        // The return keeps the offline case out of the online code below.
                        return;
                    }

                    //if online login
                    Authorization.Auth.Instance().GetPersonPhoto(new Events.ModifyObjDelegate((bool errorPhoto, object objPhoto) =>
                     {
                         // The photo is applied only when the request succeeded and returned a
                         // PersonPhoto. Otherwise the user's existing photo is kept. After that,
                         // the whole AutorizeUser is stored offline in an unawaited task.
                         if (errorPhoto == false && objPhoto is Core.Common.PersonPhoto pp)
                             Authorization.Auth.Instance().AutorizeUser.Photo = pp.Body;

                         Task.Run(async () =>
                         {
                             await Authorization.Auth.Instance().SetOfflineUser(Authorization.Auth.Instance().AutorizeUser);
                         });

                         // The same config updates as the offline path, made after the photo
                         // request has finished.
                         Preferences.Set("IsDemo", false);
                         Config.Values["LastUpdateDate"] = DateTime.Now;
                         Config.Values["OfflineUser"] = Core.Common.CurentUser.userid;
                         Config.Save();

                         Device.BeginInvokeOnMainThread(() =>
                         {
                             if (page != null)
                                 page.HideMask();
                             else HideMask();

                             IsDissabledForm = true;
                             Navigation.PopAsync();
                         });
                     }));
                 }));
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The unit button shows the unit name only when there is a name and a code above 0,
            // and the auth type is neither none nor intAndLDAP. In every other case an existing
            // button is hidden. The null checks protect against a missing button.
            if (!string.IsNullOrEmpty(Core.Common.CurentUser.CdSteName) && Core.Common.CurentUser.CdSte > 0 && Core.Common.CurentUser.authType != Core.Common.AuthType.none && Core.Common.CurentUser.authType != Core.Common.AuthType.intAndLDAP && SlideMenu.View.StructUnitButton != null)
            {
                this.SlideMenu.View.StructUnitButton.IsVisible = true;
                this.SlideMenu.View.StructUnitButton.Descr = Core.Common.CurentUser.CdSteName;
            }
            else if (SlideMenu.View.StructUnitButton != null)
                this.SlideMenu.View.StructUnitButton.IsVisible = false;

            // Forwards the lifecycle to the hosted view after the base work and the unit button
            // update.
            ViewMainMenu.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ViewMainMenu.OnDisappearing();
        }
                
        /// <summary>
        /// Opens the process diagram page.
        /// </summary>
        private void DiagramIcon_Click(object sender, EventArgs e)
        {
            // Same lock as the slide menu: a second tap before navigation finishes does nothing.
            if (IsDissabledForm)
                return;

            IsDissabledForm = true;
            Navigation.PushAsync(new DocumentPage(), true);
        }

        /// <summary>
        /// Opens the structural-units list, guarded by the same lock.
        /// </summary>
        private void StructUnitsIcon_Click(object sender, EventArgs e)
        {
            if (IsDissabledForm)
                return;

            IsDissabledForm = true;
            Navigation.PushAsync(new StructUnitsListPage(), true);
        }

        private void SynchronizationIcon_Click(object sender, EventArgs e)
        {

        }
    }
}
