/*
 * Shows toast notifications at the bottom-right of the main window, each lasting three seconds
 * with at most five at once. The notifier is built when this object is constructed, so
 * Application.Current and its main window must already exist. ShowMessage posts to the UI
 * dispatcher, so any thread may call it, and picks the toast style from the message type; a type
 * not listed shows nothing.
 */
using System;
using System.Windows;
using ToastNotifications;
using ToastNotifications.Lifetime;
using ToastNotifications.Lifetime.Clear;
using ToastNotifications.Messages;
using ToastNotifications.Position;

namespace DIAR_2.Services
{
	public class Messages : IMessages
	{
		private readonly ToastNotifications.Notifier notifier = new ToastNotifications.Notifier(cfg =>
		{
			cfg.PositionProvider = new WindowPositionProvider(
				parentWindow: System.Windows.Application.Current.MainWindow,
				corner: Corner.BottomRight,
				offsetX: 10,
				offsetY: 30);

			cfg.LifetimeSupervisor = new TimeAndCountBasedLifetimeSupervisor(
				notificationLifetime: TimeSpan.FromSeconds(3),
				maximumNotificationCount: MaximumNotificationCount.FromCount(5));

			cfg.DisplayOptions.TopMost = false;

			cfg.Dispatcher = System.Windows.Application.Current.Dispatcher;
		});

		public void Clear() => notifier.ClearMessages(new ClearAll());
		public void ShowMessage(string message, MessageType type = MessageType.Information)
		{
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				switch (type)
				{
					case MessageType.Information:
						notifier.ShowInformation(message);
						break;

					case MessageType.Success:
						notifier.ShowSuccess(message);
						break;

					case MessageType.Warning:
						notifier.ShowWarning(message);
						break;

					case MessageType.Error:
						notifier.ShowError(message);
						break;
				}
			}));
			
		}
	}
}
