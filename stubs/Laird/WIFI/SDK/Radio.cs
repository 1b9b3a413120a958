// Replacement of the vendor SDK Laird.WIFI.SDK (WLAN radio module): a stand-in radio. It hears a
// few fixed access points, keeps the network profiles it is given, joins a heard network when the
// stored key matches the network's key, and reports the signal of the network it is on. As a real
// radio keeps them over a power cycle, it keeps its on/off state, its profiles and the network it
// is on in the file WlanRadio.config beside the program.
using System;
using System.Collections.Generic;
using System.IO;

using SelreFen.IO.Profile;

namespace Laird.WIFI.SDK
{
    /// <summary>
    /// The WLAN radio.
    /// </summary>
    public static class Radio
    {
        /// <summary>
        /// A network the stand-in radio can hear.
        /// </summary>
        private class AccessPoint
        {
            public BSSIDInfo Info;
            public string Key;
        }

        private static readonly object sync = new object();

        private static readonly List<AccessPoint> accessPoints = new List<AccessPoint>
        {
            new AccessPoint { Info = new BSSIDInfo { SSID = "Lab-WLAN", WepType = WEPTYPE.WPA2_PSK, Rssi = -48, MacAddress = "00-16-3E-10-00-01" }, Key = "calibrate" },
            new AccessPoint { Info = new BSSIDInfo { SSID = "Workshop", WepType = WEPTYPE.WPA_PSK, Rssi = -67, MacAddress = "00-16-3E-10-00-02" }, Key = "workshop1" },
            new AccessPoint { Info = new BSSIDInfo { SSID = "Guest", WepType = WEPTYPE.WEP_OFF, Rssi = -81, MacAddress = "00-16-3E-10-00-03" }, Key = string.Empty },
        };

        private static readonly iProfile profile = new iProfile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WlanRadio.config"));

        private static readonly List<SDCConfig> configs = new List<SDCConfig>();

        private static bool enabled = profile.GetValue("Radio", "Enabled") == bool.TrueString;
        private static string currentSSID = profile.GetValue("Radio", "SSID");

        static Radio()
        {
            for (int i = 0; i < int.Parse(profile.GetValue("Radio", "Profiles", "0")); i++)
                configs.Add(new SDCConfig { SSID = profile.GetValue("Profile" + i, "SSID"), WepType = (WEPTYPE)Enum.Parse(typeof(WEPTYPE), profile.GetValue("Profile" + i, "WepType")), Key = profile.GetValue("Profile" + i, "Key") });
        }

        /// <summary>The radio's own MAC address.</summary>
        public const string MacAddress = "00-17-23-A0-51-7C";

        public const string HardwareVersion = "WB45NBT";

        public const string FirmwareVersion = "3.5.4.7";

        /// <summary>The mode the radio runs in.</summary>
        public static RADIOMODE RadioMode { get; set; }

        /// <summary>True while the radio is switched on.</summary>
        public static bool IsEnabled
        {
            get { return enabled; }
        }

        /// <summary>
        /// Switches the radio on.
        /// </summary>
        public static bool RadioEnable()
        {
            enabled = true;
            Save();
            return true;
        }

        /// <summary>
        /// Switches the radio off; it leaves its network.
        /// </summary>
        public static void RadioDisable()
        {
            Disconnect();
            enabled = false;
            Save();
        }

        /// <summary>
        /// The access points heard now (none while the radio is off).
        /// </summary>
        public static BSSIDInfo[] GetBSSIDList()
        {
            if (!enabled)
                return new BSSIDInfo[0];
            return accessPoints.ConvertAll(ap => new BSSIDInfo { SSID = ap.Info.SSID, WepType = ap.Info.WepType, Rssi = ap.Info.Rssi, MacAddress = ap.Info.MacAddress }).ToArray();
        }

        /// <summary>
        /// The stored network profiles.
        /// </summary>
        public static SDCConfig[] GetConfigs()
        {
            lock (sync)
            {
                return configs.ToArray();
            }
        }

        /// <summary>
        /// Stores a profile, replacing one with the same SSID.
        /// </summary>
        public static void AddConfig(SDCConfig config)
        {
            lock (sync)
            {
                configs.RemoveAll(c => c.SSID == config.SSID);
                configs.Add(config);
            }
            Save();
        }

        /// <summary>
        /// Removes the profile of a network; leaves that network when on it.
        /// </summary>
        public static void DeleteConfig(string ssid)
        {
            lock (sync)
            {
                configs.RemoveAll(c => c.SSID == ssid);
            }
            Save();
            if (currentSSID == ssid)
                Disconnect();
        }

        /// <summary>
        /// Joins the network of a stored profile. Fails when the radio is off, the network is not
        /// heard or the profile's security or key does not match the network's.
        /// </summary>
        public static bool ActivateConfig(string ssid)
        {
            SDCConfig config;
            lock (sync)
            {
                config = configs.Find(c => c.SSID == ssid);
            }
            AccessPoint ap = accessPoints.Find(a => a.Info.SSID == ssid);
            if (!enabled || config == null || ap == null)
                return false;
            bool keyOk = ap.Info.WepType == WEPTYPE.WEP_OFF
                || (config.WepType == ap.Info.WepType && string.Equals(config.Key, ap.Key, StringComparison.Ordinal));
            if (!keyOk)
                return false;
            currentSSID = ssid;
            Save();
            return true;
        }

        /// <summary>
        /// Leaves the current network.
        /// </summary>
        public static void Disconnect()
        {
            currentSSID = string.Empty;
            Save();
        }

        private static void Save()
        {
            lock (sync)
            {
                profile.SetValue("Radio", "Enabled", enabled);
                profile.SetValue("Radio", "SSID", currentSSID);
                profile.SetValue("Radio", "Profiles", configs.Count);
                for (int i = 0; i < configs.Count; i++)
                {
                    profile.SetValue("Profile" + i, "SSID", configs[i].SSID);
                    profile.SetValue("Profile" + i, "WepType", configs[i].WepType);
                    profile.SetValue("Profile" + i, "Key", configs[i].Key);
                }
            }
        }

        /// <summary>
        /// The network the radio is on, or empty.
        /// </summary>
        public static string CurrentSSID
        {
            get { return currentSSID; }
        }

        /// <summary>
        /// Signal of the current network in dBm, or -100 when on none.
        /// </summary>
        public static int CurrentRssi
        {
            get
            {
                AccessPoint ap = accessPoints.Find(a => a.Info.SSID == currentSSID);
                return ap == null ? -100 : ap.Info.Rssi;
            }
        }
    }
}
