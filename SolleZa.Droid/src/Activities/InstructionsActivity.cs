/*
 * Shows a three-page swipeable guide of instruction images with a circle page indicator and an
 * optional close button. The close button starts hidden unless the starting intent passes false
 * for HiddenCancelButton; in that mode a page listener reveals it once scrolling reaches the last
 * page. Closing through the button, or through Back once the button is visible, records in user
 * preferences that the guide was shown and returns Result.Ok to the caller. Opening and closing
 * use their own slide and fade transitions.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

using SolleZa.Droid.Dependencies;
using SolleZa.Droid.Helpers;

using ViewPagerIndicator;

namespace SolleZa.Droid.Activities
{
    [Activity(Label = "InstructionsActivity", Theme = "@style/MyTheme.NoTitle")]
    public class InstructionsActivity : FragmentActivity
    {
        private class InstructionsPagerAdapter : PagerAdapter
        {
            /// <summary>
            /// Page count shared by the adapter and by the listener's last-page check; it has to
            /// match the number of drawables in resIds, which position indexes.
            /// </summary>
            public static readonly int InstructionImageCount = 3;

            private Context mContext;

            public override int Count
            {
                get
                {
                    return InstructionImageCount;
                }
            }

            public InstructionsPagerAdapter(Context context)
            {
                this.mContext = context;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                var itemView = (ViewGroup)LayoutInflater.From(mContext).Inflate(Resource.Layout.simple_image, container, false);

                var imageView = itemView.FindViewById<ImageView>(Resource.Id.image);

                int[] resIds = { Resource.Drawable.instruction_1, Resource.Drawable.instruction_2, Resource.Drawable.instruction_3 };

                // Korean images are used only when the current culture's two-letter language is
                // "ko" in any letter case; every other language gets the _en set.
                var lang = new Localize().GetCurrentCultureInfo().TwoLetterISOLanguageName;
                if (lang.ToLower() != "ko")
                    resIds = new[] { Resource.Drawable.instruction_1_en, Resource.Drawable.instruction_2_en, Resource.Drawable.instruction_3_en };

                imageView.SetBackgroundColor(Color.Beige);

                imageView.SetScaleType(ImageView.ScaleType.FitCenter);
                imageView.SetImageResource(resIds[position]);
                // The page adds itself to the container and is returned as the page key, which is
                // why IsViewFromObject compares by reference and DestroyItem removes that same
                // object.
                container.AddView(itemView);

                return itemView;
            }

            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
            {
                container.RemoveView(objectValue as View);
            }

            public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
            {
                return view == objectValue;
            }

        }

        public const string HiddenCancelButton = "HiddenCancelButton";

        private InstructionsPagerAdapter pageAdapter;

        IPageIndicator pageIndicator;
        ViewPager viewPager;

        ImageButton cancelImageButton;

        private bool hiddenCancelButtonMode = true;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.slide_up, Resource.Animation.fade_in);

            SetContentView(Resource.Layout.InstructionsLayout);

            pageAdapter = new InstructionsPagerAdapter(this);

            viewPager = FindViewById<ViewPager>(Resource.Id.pager);
            viewPager.Adapter = pageAdapter;

            pageIndicator = FindViewById<global::ViewPagerIndicator.CirclePageIndicator>(Resource.Id.viewpager_indicator);
            pageIndicator.SetViewPager(viewPager);
            // The page listener is registered on the indicator rather than directly on the pager.
            pageIndicator.SetOnPageChangeListener(new ViewPagerIndicatorListener(this));

            var bitmap = BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.cancel);
            bitmap = UIImageHelper.AddShadowInBitmap(bitmap);

            cancelImageButton = FindViewById<ImageButton>(Resource.Id.cancelImageButton);
            cancelImageButton.SetImageBitmap(bitmap);
            cancelImageButton.Click += (s, e) =>
                {
                    // The preference and result are set before Finish so the caller receives
                    // Result.Ok.
                    this.EndInstructions();
                    Finish();
                };

            // A missing extra counts as true, keeping the button hidden until the last page is
            // reached.
            hiddenCancelButtonMode = this.Intent.GetBooleanExtra(HiddenCancelButton, true);
            cancelImageButton.SetVisible(!hiddenCancelButtonMode);
        }

        public override void Finish()
        {
            base.Finish();

            OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.slide_down);
        }

        public override void OnBackPressed()
        {
            // While the close button is hidden, Back is swallowed, so the guide cannot be left
            // before the last page has been reached.
            if (cancelImageButton.Visibility == ViewStates.Visible)
            {
                this.EndInstructions();
                base.OnBackPressed();
            }
        }

        private void EndInstructions()
        {
            UserPreference.Instance.SetBool(SolleZa.Common.Global.Key_ShowedInstructionsView, true);
            SetResult(Result.Ok);
        }

        // Indicator Listener
        class ViewPagerIndicatorListener : Java.Lang.Object, Android.Support.V4.View.ViewPager.IOnPageChangeListener
        {
            InstructionsActivity activity;
            public ViewPagerIndicatorListener(InstructionsActivity activity)
            {
                this.activity = activity;
            }

            /// <summary>
            /// position is the page at the left edge of the scroll, so with three pages the button
            /// appears when it reaches index 2; nothing here hides it again.
            /// </summary>
            public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
                if (activity.hiddenCancelButtonMode)
                {
                    if (position == InstructionsPagerAdapter.InstructionImageCount - 1)
                    {
                        activity.cancelImageButton.SetVisible(true);
                    }
                }
            }

            public void OnPageScrollStateChanged(int state)
            {

            }

            public void OnPageSelected(int position)
            {

            }
        }
    }
}
