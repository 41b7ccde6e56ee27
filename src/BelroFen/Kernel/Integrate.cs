/*
 * Adds or removes a context-menu entry for folders that launches the application with the clicked
 * folder. It writes two keys under HKEY_CLASSES_ROOT, reports failures through SysLog and a
 * message box, and offers two checks: a trial write under HKEY_LOCAL_MACHINE and a code-access
 * permission demand.
 */
using Microsoft.Win32;
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace BelroFen.Kernel
{
    class Integrate
    {
        private string name = "";
        private string path = "";
        /// <summary>
        /// The NewMenuOption key's default value is the menu text, and the default value of its
        /// command subkey is the command line.
        /// </summary>
        private const string MenuName = "Folder\\shell\\NewMenuOption";
        private const string Command = "Folder\\shell\\NewMenuOption\\command";

        public Integrate(string AppName, string AppPath)
        {
            this.name = AppName;
            this.path = AppPath;
        }

        /// <summary>
        /// Add desktop icalendar to explorer.
        /// </summary>
        public void AddAppToExplorer()
        {
            // Add to shell context of directory
            RegistryKey key1 = null;
            RegistryKey key2 = null;
            try
            {
                key1 = Registry.ClassesRoot.CreateSubKey(MenuName);
                if (key1 != null)
                {
                    key1.SetValue("", name);
                }
                key2 = Registry.ClassesRoot.CreateSubKey(Command);
                if (key2 != null)
                {
                    // The executable path and %1 are each quoted so paths with spaces survive; the
                    // shell replaces %1 with the folder that was clicked.
                    key2.SetValue("", "\"" + path + "\" \"%1\"");
                }
            }
            catch (Exception err)
            {
                // Failures such as missing rights to write the keys are logged and shown, and
                // finally closes whichever keys were opened.
                SysLog.AddLog("Add application to explorer: " + err.Message);
                MessageBox.Show(err.Message, Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (key1 != null) key1.Close();
                if (key2 != null) key2.Close();
            }
        }

        /// <summary>
        /// Remove desktop icalendar from explorer.
        /// </summary>
        public void DelAppFromExplorer()
        {
            try
            {
                // The command subkey is deleted before its parent because DeleteSubKey throws on a
                // key that still has subkeys. OpenSubKey only tests that the key exists, so its
                // handle is closed before deleting.
                RegistryKey key1 = Registry.ClassesRoot.OpenSubKey(Command);
                if (key1 != null)
                {
                    key1.Close();
                    Registry.ClassesRoot.DeleteSubKey(Command);
                }

                key1 = Registry.ClassesRoot.OpenSubKey(MenuName);
                if (key1 != null)
                {
                    key1.Close();
                    Registry.ClassesRoot.DeleteSubKey(MenuName);
                }
            }
            catch (Exception err)
            {
                SysLog.AddLog("Remove application from explorer: " + err.Message);
                MessageBox.Show(err.Message, Languages.FmtResString("StringError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Check if the user has permission to add or remove the desktop icalendar from explorer.
        /// </summary>
        public bool CheckPermission()
        {
            RegistryKey key1 = null;
            try
            {
                // Writing and then deleting a test value probes write access to
                // HKEY_LOCAL_MACHINE. Any exception is logged and gives false, and the key itself
                // is left in place.
                key1 = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Jalveren");
                if (key1 != null)
                {
                    key1.SetValue("test", "test");
                }
                key1.DeleteValue("test");
                return true;
            }
            catch (Exception err)
            {
                SysLog.AddLog("Check permission: " + err.Message);
                return false;
            }
            finally
            {
                if (key1 != null) key1.Close();
            }
        }

        /// <summary>
        /// Check for add or remove operation for the desktop icalendar.
        /// </summary>
        public bool CheckSecurity()
        {
            // Demands write permission for the per-user menu and command keys; a failed demand is
            // logged and gives false.
            RegistryPermission writePermission = new RegistryPermission(RegistryPermissionAccess.Write, "HKEY_CURRENT_USER\\Software\\Classes\\Folder\\shell\\NewMenuOption");
            writePermission.AddPathList(RegistryPermissionAccess.Write, "HKEY_CURRENT_USER\\Software\\Classes\\Folder\\shell\\NewMenuOption\\command");
            try
            {
                writePermission.Demand();
                return true;
            }
            catch (Exception e)
            {
                SysLog.AddLog("Check security: " + e.Message);
                return false;
            }
        }
    }
}
