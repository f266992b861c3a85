// Stand-in for ToastNotifications (not served by the registry): each message is a small window
// stacked at a corner of the parent window, closed after its lifetime or when too many are shown.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ToastNotifications.Lifetime;
using ToastNotifications.Lifetime.Clear;
using ToastNotifications.Position;

namespace ToastNotifications
{
	public class DisplayOptions
	{
		public bool TopMost { get; set; }
	}

	public class Configuration
	{
		public WindowPositionProvider PositionProvider { get; set; }
		public TimeAndCountBasedLifetimeSupervisor LifetimeSupervisor { get; set; }
		public DisplayOptions DisplayOptions { get; } = new DisplayOptions();
		public Dispatcher Dispatcher { get; set; }
	}

	public class Notifier
	{
		private readonly Configuration cfg = new Configuration();
		private readonly List<Window> shown = new List<Window>();

		public Notifier(Action<Configuration> configure)
		{
			configure(cfg);
		}

		public void ClearMessages(ClearAll clear)
		{
			foreach (var toast in shown.ToArray())
				toast.Close();
		}

		internal void Show(string message, Color color)
		{
			// Each toast in this stub is its own top-level window, unlike ToastNotifications,
			// which draws its notifications inside one shared notification window.
			var toast = new Window
			{
				WindowStyle = WindowStyle.None,
				ResizeMode = ResizeMode.NoResize,
				ShowInTaskbar = false,
				SizeToContent = SizeToContent.WidthAndHeight,
				Topmost = cfg.DisplayOptions.TopMost,
				Background = new SolidColorBrush(color),
				Content = new TextBlock
				{
					Text = message,
					Foreground = Brushes.White,
					Margin = new Thickness(10),
					MaxWidth = 300,
					TextWrapping = TextWrapping.Wrap
				}
			};
			toast.Closed += (s, e) =>
			{
				shown.Remove(toast);
				cfg.PositionProvider.Arrange(shown);
			};
			shown.Add(toast);
			toast.Show();
			if (shown.Count > cfg.LifetimeSupervisor.MaximumNotificationCount.Count)
				shown[0].Close();
			cfg.PositionProvider.Arrange(shown);

			var timer = new DispatcherTimer(DispatcherPriority.Normal, cfg.Dispatcher)
			{
				Interval = cfg.LifetimeSupervisor.NotificationLifetime
			};
			timer.Tick += (s, e) =>
			{
				timer.Stop();
				if (shown.Contains(toast))
					toast.Close();
			};
			timer.Start();
		}
	}
}

namespace ToastNotifications.Position
{
	public enum Corner { BottomRight }

	public class WindowPositionProvider
	{
		private readonly Window parentWindow;
		private readonly double offsetX;
		private readonly double offsetY;

		/// <summary>
		/// The corner argument is ignored in this stub, and Arrange always stacks from the bottom
		/// right, whereas the library places toasts by the given corner.
		/// </summary>
		public WindowPositionProvider(Window parentWindow, Corner corner, double offsetX, double offsetY)
		{
			this.parentWindow = parentWindow;
			this.offsetX = offsetX;
			this.offsetY = offsetY;
		}

		/// <summary>
		/// Stacks the toasts up from the parent's bottom right corner, the newest lowest.
		/// </summary>
		internal void Arrange(IList<Window> toasts)
		{
			var bottom = parentWindow.Top + parentWindow.ActualHeight - offsetY;
			for (var i = toasts.Count - 1; i >= 0; i--)
			{
				toasts[i].Left = parentWindow.Left + parentWindow.ActualWidth - toasts[i].ActualWidth - offsetX;
				toasts[i].Top = bottom - toasts[i].ActualHeight;
				bottom = toasts[i].Top - 5;
			}
		}
	}
}

namespace ToastNotifications.Lifetime
{
	public class MaximumNotificationCount
	{
		public int Count { get; private set; }

		public static MaximumNotificationCount FromCount(int count) => new MaximumNotificationCount { Count = count };
	}

	public class TimeAndCountBasedLifetimeSupervisor
	{
		public TimeSpan NotificationLifetime { get; }
		public MaximumNotificationCount MaximumNotificationCount { get; }

		public TimeAndCountBasedLifetimeSupervisor(TimeSpan notificationLifetime, MaximumNotificationCount maximumNotificationCount)
		{
			NotificationLifetime = notificationLifetime;
			MaximumNotificationCount = maximumNotificationCount;
		}
	}
}

namespace ToastNotifications.Lifetime.Clear
{
	public class ClearAll { }
}

namespace ToastNotifications.Messages
{
	public static class NotifierExtensions
	{
		public static void ShowInformation(this Notifier notifier, string message) => notifier.Show(message, Colors.SteelBlue);
		public static void ShowSuccess(this Notifier notifier, string message) => notifier.Show(message, Colors.SeaGreen);
		public static void ShowWarning(this Notifier notifier, string message) => notifier.Show(message, Colors.DarkOrange);
		public static void ShowError(this Notifier notifier, string message) => notifier.Show(message, Colors.Firebrick);
	}
}
