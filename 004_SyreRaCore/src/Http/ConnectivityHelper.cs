/*
 * Turns the platform's connectivity changes into one of four string messages for subscribers of
 * the interface event. The constructor hooks the static platform event, OnConnectivityChanged maps
 * the new access level to a message, and IsConnected reads the current level directly, with no
 * stored state.
 */
using System;
using Microsoft.Maui.Networking;
using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Interfaces.Http;

namespace SyreRa.Core.Http
{
    public class ConnectivityHelper : IConnectivity
    {
        /// <summary>
        /// Outside code reaches this only through the explicit interface event below, whose add and
        /// remove run under _objectLock.
        /// </summary>
        private event EventHandler<MessageEventArgs> ConnectivityChanged;
        private readonly object _objectLock = new object();

        public ConnectivityHelper()
        {
            // The platform's changes are passed on as the messages below.
            Microsoft.Maui.Networking.Connectivity.ConnectivityChanged += OnConnectivityChanged;
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Any level other than the three named ones is reported as Offline.
            switch (e.NetworkAccess)
            {
                case NetworkAccess.ConstrainedInternet:
                    ConnectivityChanged?.Invoke(this, new MessageEventArgs("RestrictedInternet"));
                    break;
                case NetworkAccess.Local:
                    ConnectivityChanged?.Invoke(this, new MessageEventArgs("LocalOnly"));
                    break;
                case NetworkAccess.Internet:
                    ConnectivityChanged?.Invoke(this, new MessageEventArgs("Online"));
                    break;
                default:
                    ConnectivityChanged?.Invoke(this, new MessageEventArgs("Offline"));
                    break;
            }
        }

        /// <summary>
        /// True only for full Internet access, so ConstrainedInternet and Local count as not
        /// connected.
        /// </summary>
        public bool IsConnected => Microsoft.Maui.Networking.Connectivity.NetworkAccess == NetworkAccess.Internet;

        event EventHandler<MessageEventArgs> IConnectivity.ConnectivityChanged
        {
            add
            {
                lock (_objectLock)
                {
                    ConnectivityChanged += value;
                }
            }
            remove
            {
                lock (_objectLock)
                {
                    ConnectivityChanged -= value;
                }
            }
        }
    }
}
