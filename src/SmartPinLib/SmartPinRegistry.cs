using Microsoft.Win32;

namespace Intel.SmartPinLib.Reg
{
    /// <summary>
    /// Reads the values that the SmartPin service writes under HKEY_LOCAL_MACHINE\SOFTWARE\Intel\SmartPin.
    /// </summary>
    public static class SmartPinRegistry
    {
        public const string SMARTPIN_APPLICATIONPATH_KEY = "ApplicationPath";

        private const string SMARTPIN_KEY = @"SOFTWARE\Intel\SmartPin";

        /// <summary>
        /// The key handed out last. Callers never close their keys, and Mono reads a key's values
        /// again only once every RegistryKey on it is closed, so it is closed before the next open.
        /// </summary>
        static RegistryKey lastKey;

        // Returns null where the key is missing.
        public static RegistryKey GetSmartPinKey(bool writable)
        {
            if (lastKey != null)
            {
                lastKey.Close();
            }
            lastKey = Registry.LocalMachine.OpenSubKey(SMARTPIN_KEY, writable);
            return lastKey;
        }

        // True when the DWORD value is not 0; an absent value leaves the flag as it was.
        public static void GetBoolValue(RegistryKey key, string name, ref bool value)
        {
            object data = key.GetValue(name);
            if (data != null)
            {
                value = (int)data != 0;
            }
        }

        // The value's text, or null where it is absent.
        public static void GetStringValue(RegistryKey key, string name, ref string value)
        {
            value = (string)key.GetValue(name);
        }
    }
}
