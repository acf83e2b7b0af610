using System;
using System.Linq;
using System.Text.RegularExpressions;
using MelviRix.CustomControls.VideoPlayer;
using MelviRix.CustomControls.WebView;
using MelviRix.Droid.CustomRenderers.Webview;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.Views;
using MelviRix.Views.Inbox;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static MelviRix.Tests.ConversationJobsTests;

namespace MelviRix.Tests
{
    /// <summary>
    /// The seafarer's announcements (news feed) from the side bar, and one read in full.
    /// </summary>
    public class AnnouncementJobsTests
    {
        [Fact]
        public void ViewAnnouncements()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);

            var vm = OpenAnnouncements(app);

            Assert.Equal(new[] { "Lifeboat drill on video", "Office hours over the holidays", "Refresher courses in January" }, vm.Announcements.Select(a => a.Subject));
            Assert.False(vm.IsNoRecordVisible);
        }

        [Fact]
        public void ReadAnAnnouncement()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            var list = OpenAnnouncements(app);

            list.NavigateToDetailPageCommand.Execute(list.Announcements.First(a => a.Subject == "Lifeboat drill on video"));

            var page = app.WaitFor<AnnouncementDetail>();
            var vm = (AnnouncementDetailViewModel)page.BindingContext;
            Until(() => !vm.IsBusy && vm.IsFromUrlNot);
            Assert.Equal("Safety department", vm.SenderName);
            Until(() => list.Announcements.First(a => a.Subject == "Lifeboat drill on video").IsRead);

            // A tap on the page's photo or video runs invokeCSharpAction(this.src), whose script
            // calls the renderer's jsBridge.invokeAction with that address.
            var web = ((HybridWebViewRenderer)Platform.GetRenderer(StartedApp.VisualElements(page).OfType<HybridWebView>().Single())).Control;
            var media = Regex.Matches(web.Data, "src=\"([^\"]+)\" onclick=\"invokeCSharpAction\\(this.src\\)\"").Select(m => m.Groups[1].Value).ToList();
            web.CallJavascriptInterface("jsBridge", "invokeAction", media[0]);
            var photo = (InboxPhotoPlaybackViewModel)app.WaitFor<InboxPhotoPlayback>().BindingContext;
            Assert.Equal(media[0], photo.Url);
            // The viewer fetches the photo from the server; a failed fetch would say so and go back.
            StartedApp.Idle(TimeSpan.FromSeconds(2));
            Assert.DoesNotContain("The photo could not be loaded.", Alerts.Shown);
            photo.BackCommand.Execute();
            app.WaitFor<AnnouncementDetail>();
            web.CallJavascriptInterface("jsBridge", "invokeAction", media[1]);
            Assert.Equal(media[1], ((InboxVideoPlaybackNativeViewModel)app.WaitFor<InboxVideoPlaybackNative>().BindingContext).VideoPath);

            // The screen goes off and on: the same video page disappears and appears, and plays
            // again (the player's play/pause is the renderer's, played here by a counter).
            var video = (InboxVideoPlaybackNative)app.CurrentPage;
            var plays = 0;
            StartedApp.VisualElements(video).OfType<VideoPlayer>().Single().TogglePlay = () => plays++;
            ((Xamarin.Forms.IPageController)video).SendDisappearing();
            ((Xamarin.Forms.IPageController)video).SendAppearing();
            Assert.Equal(1, plays);

            // Left with back and opened again while the process lives on, the app starts anew.
            ((InboxVideoPlaybackNativeViewModel)video.BindingContext).BackCommand.Execute();
            app.WaitFor<AnnouncementDetail>();
            var host = new Android.App.Instrumentation();
            var activity = new MelviRix.Droid.MainActivity();
            host.CallActivityOnCreate(activity, null);
            host.CallActivityOnStart(activity);
            host.CallActivityOnResume(activity);
            app.WaitFor<Views.Authorization.RememberedUser>();
        }

        /// <summary>Taps the side bar's announcements item and waits for the list to have synced.</summary>
        static AnnouncementListViewModel OpenAnnouncements(StartedApp app)
        {
            var item = StartedApp.VisualElements(app.CurrentPage).Select(e => e.BindingContext).OfType<ItemList>()
                .First(i => i.Title == "ANNOUNCEMENTS");
            item.ItemCommand.Execute();
            var vm = (AnnouncementListViewModel)app.WaitFor<AnnouncementList>().BindingContext;
            Until(() => vm.IsContainerVisible && !vm.IsBusy);
            return vm;
        }
    }
}
