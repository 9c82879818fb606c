// Stand-in for the ViewPagerIndicator library: a circle indicator that follows its ViewPager's page and passes
// the page events on to its own listener.
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace ViewPagerIndicator
{
	public interface IPageIndicator : ViewPager.IOnPageChangeListener
	{
		void SetViewPager(ViewPager view);
		void SetViewPager(ViewPager view, int initialPosition);
		void SetCurrentItem(int item);
		void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener);
		void NotifyDataSetChanged();
	}

	[Register("com/viewpagerindicator/CirclePageIndicator")]
	public class CirclePageIndicator : View, IPageIndicator
	{
		ViewPager pager;
		ViewPager.IOnPageChangeListener listener;

		public CirclePageIndicator(Context context) : base(context) { }
		public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int CurrentPage { get; private set; }
		public int PageCount => pager?.Adapter?.Count ?? 0;

		public void SetViewPager(ViewPager view)
		{
			// This stub does not check for an adapter, unlike the library, which throws
			// IllegalStateException when the pager has none.
			pager = view;
			pager.AddOnPageChangeListener(this);
			CurrentPage = pager.CurrentItem;
		}

		public void SetViewPager(ViewPager view, int initialPosition) { SetViewPager(view); SetCurrentItem(initialPosition); }
		public void SetCurrentItem(int item) => pager.SetCurrentItem(item, true);
		public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener l) => listener = l;
		public void NotifyDataSetChanged() { }
		public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) => listener?.OnPageScrolled(position, positionOffset, positionOffsetPixels);
		public void OnPageSelected(int position) { CurrentPage = position; listener?.OnPageSelected(position); }
		public void OnPageScrollStateChanged(int state) => listener?.OnPageScrollStateChanged(state);
		public override string ToString() => new string('o', PageCount).Remove(CurrentPage, 1).Insert(CurrentPage, "*");
	}
}
