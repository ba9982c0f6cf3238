using Microsoft.Win32;

using nStruct;

namespace nReg
{
    public static class cReg
    {
        /// <summary>
        /// Deletes every subkey under FRD500_PC_V1, then stores the port name as a single subkey.
        /// </summary>
        public static void Registry_Write()
        {
            RegistryKey reg_cu = Registry.CurrentUser.CreateSubKey("FRD500_PC_V1");

            string[] subKeysName = reg_cu.GetSubKeyNames();

            int count = reg_cu.SubKeyCount;
            for (int i = 0; i < count; i++)
            {
                reg_cu.DeleteSubKeyTree(subKeysName[i]);
            }

            // '****************************************************************
            // CREATING THE SUBKEY.
            using (RegistryKey key = reg_cu.CreateSubKey("COM_PORT_NAME"))
            {
                key.SetValue("COM_PORT_NAME", cConf.COM_PORT_NAME);
            }
            reg_cu.Close();
        }

        public static void Registry_Read()
        {
            string[] strUsers = Registry.CurrentUser.GetSubKeyNames();

            bool find = false;
            for (int i = 0; i < strUsers.Length; i++)
            {
                // Key names are case-insensitive; Mono lists them in lower case.
                if (string.Compare(strUsers[i], "FRD500_PC_V1", true) == 0)
                {
                    find = true;
                    break;
                }
            }

            if (find)
            {
                try
                {
                    RegistryKey reg_cu = Registry.CurrentUser.CreateSubKey("FRD500_PC_V1");

                    string[] subKeysName = reg_cu.GetSubKeyNames();

                    // Reads the first subkey by position; this works because Registry_Write leaves
                    // only COM_PORT_NAME there. The value is asked for by its own name, since the
                    // listed subkey name may differ from it in case.
                    using (RegistryKey key = reg_cu.OpenSubKey(subKeysName[0 /* COM_PORT_NAME */]))
                    {
                        cConf.COM_PORT_NAME = (string)key.GetValue("COM_PORT_NAME");
                    }
                    reg_cu.Close();
                }
                catch
                {
                    // Any failure, such as no subkeys, falls back to COM1.
                    cConf.COM_PORT_NAME = "COM1";
                }
            }
        }

    }
}
