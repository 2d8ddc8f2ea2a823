// Stand-in for Android's Toast: Show writes the text to the console.
using System;

namespace Android.Widget
{
	using Android.Content;

	public enum ToastLength
	{
		Long = 1,
	}

	public class Toast
	{
		private readonly string m_text;

		private Toast(string text) { m_text = text; }

		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			return new Toast(text);
		}

		public void Show() { Console.WriteLine(m_text); }
	}
}
