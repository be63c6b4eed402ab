/*
 * Reads and writes string and binary values in one registry key,
 * SOFTWARE\<manufacturer>\<product>, for example SOFTWARE\Dranetia\Product. Each call opens the
 * key, performs one operation and closes it, and writes create the key when it is missing. Errors
 * are logged as warnings through the LogHelper and turned into a null, empty, default or false
 * result.
 */
using System;
using Microsoft.Win32;

namespace Dranetia.EvraVik.Common.Utilities
{
    public class TalratorRegistrySettings
    {
        private readonly LogHelper _logger;
        private readonly String _manufacturer = "Dranetia";
        private readonly String _product = "";
        /// <summary>
        /// This initializer is the only place the field is set, so every method works under
        /// HKEY_LOCAL_MACHINE.
        /// </summary>
        private readonly bool _localMachine = true;

        /// <summary>
        /// The machine argument is not stored and _product stays empty, so an object built with
        /// this constructor returns the empty result from every accessor.
        /// </summary>
        public TalratorRegistrySettings(bool machine, LogHelper logger)
        {
            _logger = logger;
        }

        public TalratorRegistrySettings(bool machine, LogHelper logger, String manufacturer, String product)
        {
            _logger = logger;
            _manufacturer = manufacturer;
            _product = product;
        }

        /// <summary>
        /// Returns null when the product is empty, the key is absent, the value is missing or not
        /// binary, or opening the key fails.
        /// </summary>
        public byte[] GetBytesValue(String key)
        {
            try
            {
                if (_product == "") return null;

                RegistryKey rk = null;
                if (_localMachine)
                    rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product);
                else
                    rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product);
                if (rk == null) return null;

                byte[] value = rk.GetValue(key) as byte[];
                rk.Close();
                return value;
            }
            catch (Exception e)
            {
                _logger.LogWarning("TalratorRegistrySettings.GetValue({0}) Exception: {1}", key, e.ToString());
            }

            return null;
        }

        /// <summary>
        /// An empty product yields "" rather than defaultValue. A missing key yields defaultValue,
        /// or "" when defaultValue is null. Non-string values are converted by ToString, so a DWORD
        /// 5 reads as "5" and binary data reads as "System.Byte[]".
        /// </summary>
        public String GetValue(String key, String defaultValue = null)
        {
            String val = "";

            try
            {
                if (_product == "") return "";

                RegistryKey rk = null;
                if (_localMachine)
                    rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product);
                else
                    rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product);
                if (rk == null) return defaultValue == null ? "" : defaultValue;

                // A missing value throws a NullReferenceException here. It is caught, logged and
                // defaultValue is returned; rk is closed either way.
                using (rk)
                {
                    val = rk.GetValue(key).ToString();
                }
                return val;
            }
            catch (Exception e)
            {
                _logger.LogWarning("TalratorRegistrySettings.GetValue({0}) Exception: {1}", key, e.ToString());
            }

            return defaultValue;
        }

        /// <summary>
        /// A result of false covers both an unchanged value and a failed write.
        /// </summary>
        public bool SetValue(String key, String sValue)
        {
            try
            {
                if (_product == "") return false;

                // Not changed? Don't update the registry...
                if (GetValue(key, null) == sValue) return false;

                RegistryKey rk = null;
                if (_localMachine)
                    rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product, true);
                else
                    rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product, true);

                // CreateSubKey builds every missing level of the path. Writing under LocalMachine
                // normally needs administrator rights, and a denial ends up in the catch below.
                if (rk == null)
                {
                    if (_localMachine)
                        rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product);
                    else
                        rk = Registry.CurrentUser.CreateSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product);

                    if (rk == null) return false;
                }

                // The value is always stored as REG_SZ, replacing any value of another kind under
                // the same name.
                rk.SetValue(key, sValue, RegistryValueKind.String);
                rk.Close();
                return true;
            }
            catch (Exception e)
            {
                _logger.LogWarning("TalratorRegistrySettings.SetValue({0}) Exception: {1}", key, e.ToString());
            }

            return false;
        }

        /// <summary>
        /// Unlike SetValue, this writes without comparing first, so it returns true for any
        /// successful write.
        /// </summary>
        public bool SetBytesValue(String key, byte[] bytes)
        {
            try
            {
                if (_product == "") return false;

                RegistryKey rk = null;
                if (_localMachine)
                    rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product, true);
                else
                    rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product, true);

                if (rk == null)
                {
                    if (_localMachine)
                        rk = Registry.LocalMachine.CreateSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product);
                    else
                        rk = Registry.CurrentUser.CreateSubKey("SOFTWARE\\" + _manufacturer + "\\" + _product);

                    if (rk == null) return false;
                }

                // Stored with RegistryValueKind.None; GetBytesValue reads it back through its
                // byte-array cast.
                rk.SetValue(key, bytes, RegistryValueKind.None);
                rk.Close();
                return true;
            }
            catch (Exception e)
            {
                _logger.LogWarning("TalratorRegistrySettings.SetValue({0}) Exception: {1}", key, e.ToString());
            }

            return false;
        }
    }
}
