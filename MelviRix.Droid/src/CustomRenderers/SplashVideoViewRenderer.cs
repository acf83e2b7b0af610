/*
 * Plays a bundled intro video on a TextureView for SplashVideoPlayer and reports its start and end
 * back to the element. OnElementChanged picks the raw resource by device idiom and installs the
 * view. Playback begins only once the texture's surface is available: a MediaPlayer is created,
 * prepared and started there, then stopped and released when the surface is destroyed. The element
 * gets OnPlayStarted after start and OnPlayFinished on completion.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using MelviRix.CustomControls.Splash;
using MelviRix.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SplashVideoPlayer), typeof(SplashVideoViewRenderer))]
namespace MelviRix.Droid.CustomRenderers
{
    public class SplashVideoViewRenderer : ViewRenderer<SplashVideoPlayer, TextureView>, TextureView.ISurfaceTextureListener, MediaPlayer.IOnCompletionListener
    {
        TextureView videoView;
        global::Android.Net.Uri uri;
        MediaPlayer mMediaPlayer;

        public SplashVideoViewRenderer(Context context) : base(context)
        {
            // The view and its listener are set up in the constructor, so surface callbacks can
            // arrive as soon as the view is attached.
            videoView = new TextureView(context);
            videoView.SurfaceTextureListener = this;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SplashVideoPlayer> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    // An android.resource URI built from the package name and a raw resource id
                    // addresses a video packaged with the app; tablets get a separate file.
                    uri = global::Android.Net.Uri.Parse("android.resource://" + Forms.Context.PackageName + "/" + MelviRix.Droid.Resource.Raw.intro_video_ipad);
                }
                else
                {
                    uri = global::Android.Net.Uri.Parse("android.resource://" + Forms.Context.PackageName + "/" + Resource.Raw.intro_video);
                }

                SetNativeControl(videoView);
            }
        }

        public void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surface, int width, int height)
        {
            Surface s = new Surface(surface);

            mMediaPlayer = new MediaPlayer();
            mMediaPlayer.SetDataSource(Forms.Context, uri);
            mMediaPlayer.SetSurface(s);
            // Prepare is synchronous, so this callback waits until the video is ready before Start
            // is called.
            mMediaPlayer.Prepare();
            mMediaPlayer.SetOnCompletionListener(this);
            mMediaPlayer.Start();
            Element.OnPlayStarted();
        }

        public void OnCompletion(MediaPlayer mp)
        {
            Element.OnPlayFinished();
        }

        public bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface)
        {
            if (mMediaPlayer != null)
            {
                mMediaPlayer.Stop();
                mMediaPlayer.Release();
                mMediaPlayer = null;
            }
            // Returning true tells the TextureView it may release the surface texture.
            return true;
        }

        public void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surface, int width, int height)
        {
        }

        public void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface)
        {
        }
    }
}
