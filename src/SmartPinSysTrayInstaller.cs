/*
 * Adds the executing assembly to the machine-wide Run key when installation commits, so Windows
 * starts it at every user's logon, and removes that entry on uninstall. Both steps use the
 * assembly's simple name as the value name, so Uninstall deletes exactly the value that Commit
 * wrote.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Win32;
using System.Configuration.Install;
using System.Collections;

namespace SmartPinSysTray
{
    [RunInstaller(true)]
    public partial class SmartPinSysTrayInstaller : Installer
    {
        public SmartPinSysTrayInstaller()
        {
            InitializeComponent();
        }

        public override void Commit(IDictionary savedState)
        {
            // The base step runs first, so the Run entry is only written once the rest of the
            // install has committed.
            base.Commit(savedState);

            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey
                    (
                        @"Software\Microsoft\Windows\CurrentVersion\Run",
                        true
                    ))
            {
                string keyName = Assembly.GetExecutingAssembly().GetName().Name;
                // The value is the full path of this assembly file, which is what Windows runs at
                // logon.
                string value = Assembly.GetExecutingAssembly().Location;

                registryKey.SetValue(keyName, value);
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey
                    (
                        @"Software\Microsoft\Windows\CurrentVersion\Run",
                        true
                    ))
            {
                string keyName = Assembly.GetExecutingAssembly().GetName().Name;

                // Passing false means a value that is already missing raises no exception, so
                // uninstall still finishes if Commit never wrote it.
                registryKey.DeleteValue(keyName, false);
            }
        }
    }
}
