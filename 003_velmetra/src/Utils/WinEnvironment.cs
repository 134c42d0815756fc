using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

namespace velmetra.Utils
{
	//PC设备信息
	public class WinEnvironment
	{
		/// <summary>
		/// A stable id of this machine: the lowercase hex MD5 of its name and its MAC address.
		/// </summary>
		public static string GetDeviceID()
		{
			return Md5Utils.GetMd5Digest(GetDeviceName() + "|" + GetMacAddress());
		}

		/// <summary>
		/// "Windows" on any Windows platform, else the platform's name, e.g. "Unix".
		/// </summary>
		public static string GetOsName()
		{
			PlatformID platform = Environment.OSVersion.Platform;
			switch (platform)
			{
				case PlatformID.Win32NT:
				case PlatformID.Win32S:
				case PlatformID.Win32Windows:
				case PlatformID.WinCE:
					return "Windows";
				default:
					return platform.ToString();
			}
		}

		/// <summary>
		/// The version number alone, e.g. "10.0.19045.0", so it needs no escaping in a query.
		/// </summary>
		public static string GetOsVersion()
		{
			return Environment.OSVersion.Version.ToString();
		}

		public static string GetDeviceName()
		{
			return Environment.MachineName;
		}

		/// <summary>
		/// The screen size as "width x height" without spaces, e.g. "1280x720".
		/// </summary>
		public static string GetSreenSize()
		{
			return Screen.width + "x" + Screen.height;
		}

		/// <summary>
		/// The first IPv4 address of the network card that GetMacAddress reads, else of any card
		/// that is up, else "127.0.0.1".
		/// </summary>
		public static string GetIP()
		{
			NetworkInterface card = GetNetworkCard();
			string ip = card == null ? null : GetIPv4(card);
			if (ip == null)
			{
				foreach (NetworkInterface other in GetUpCards())
				{
					ip = GetIPv4(other);
					if (ip != null)
						break;
				}
			}
			return ip ?? "127.0.0.1";
		}

		/// <summary>
		/// The MAC address of the first network card that is up (by name), as "AA-BB-CC-DD-EE-FF";
		/// empty when there is none.
		/// </summary>
		public static string GetMacAddress()
		{
			NetworkInterface card = GetNetworkCard();
			if (card == null)
				return string.Empty;
			byte[] bytes = card.GetPhysicalAddress().GetAddressBytes();
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < bytes.Length; i++)
			{
				if (i > 0)
					builder.Append('-');
				builder.Append(bytes[i].ToString("X2"));
			}
			return builder.ToString();
		}

		private static NetworkInterface GetNetworkCard()
		{
			foreach (NetworkInterface card in GetUpCards())
			{
				byte[] bytes;
				try
				{
					bytes = card.GetPhysicalAddress().GetAddressBytes();
				}
				catch (Exception)
				{
					continue;
				}
				if (bytes.Length != 6)
					continue;
				for (int i = 0; i < bytes.Length; i++)
				{
					if (bytes[i] != 0)
						return card;
				}
			}
			return null;
		}

		private static NetworkInterface[] GetUpCards()
		{
			NetworkInterface[] all;
			try
			{
				all = NetworkInterface.GetAllNetworkInterfaces();
			}
			catch (Exception)
			{
				return new NetworkInterface[0];
			}
			List<NetworkInterface> cards = new List<NetworkInterface>();
			foreach (NetworkInterface card in all)
			{
				if (card.NetworkInterfaceType == NetworkInterfaceType.Loopback)
					continue;
				if (card.OperationalStatus != OperationalStatus.Up)
					continue;
				cards.Add(card);
			}
			cards.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
			return cards.ToArray();
		}

		private static string GetIPv4(NetworkInterface card)
		{
			try
			{
				foreach (UnicastIPAddressInformation address in card.GetIPProperties().UnicastAddresses)
				{
					if (address.Address.AddressFamily == AddressFamily.InterNetwork)
						return address.Address.ToString();
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
