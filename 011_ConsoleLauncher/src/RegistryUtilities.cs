#region Using Directives

using System.ServiceProcess;
using Microsoft.Win32;

#endregion

namespace ConsoleLauncher
{
    /// <summary>
    /// Rename is done as copy, then delete.
    /// </summary>
    public class RegistryUtilities
    {
        /// <summary>
        /// Renames the subKey of the passed in parentKey to newSubKeyName.</summary>
        /// <param name="parentKey">RegistryKey that contains subKeyName</param>
        /// <param name="subKeyName">Key that you want renamed</param>
        /// <param name="newSubKeyName">New name of Key</param>
        /// <returns></returns>
        public bool RenameSubKey(RegistryKey parentKey,
                                    string subKeyName, string newSubKeyName)
        {
            // The copy finishes before the delete, so if the copy throws the source remains.
            CopyKey(parentKey, subKeyName, newSubKeyName);
            // Removes the source together with all of its subkeys.
            parentKey.DeleteSubKeyTree(subKeyName);
            return true;
        }

        /// <summary>
        /// Copy a registry key.  The parentKey must be writeable.</summary>
        /// <param name="parentKey"></param>
        /// <param name="keyNameToCopy"></param>
        /// <param name="newKeyName"></param>
        /// <returns></returns>
        public bool CopyKey(RegistryKey parentKey,
                               string keyNameToCopy, string newKeyName)
        {
            //Create new key
            RegistryKey destinationKey = parentKey.CreateSubKey(newKeyName);

            //Open the sourceKey we are copying from
            RegistryKey sourceKey = parentKey.OpenSubKey(keyNameToCopy);

            // CreateSubKey opens the destination if it exists. Values with the same names are
            // overwritten and others are kept. A missing source makes OpenSubKey return null, and
            // the copy then throws.
            RecurseCopyKey(sourceKey, destinationKey);

            return true;
        }

        /// <summary>
        /// Copy the sourceKey registry entry to the destinationKey destination.</summary>
        /// <param name="sourceKey"></param>
        /// <param name="destinationKey"></param>
        private void RecurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            //copy all the values
            foreach (string valueName in sourceKey.GetValueNames())
            {
                object objValue = sourceKey.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                // The kind is copied with the value, so for example a binary or multi-string value
                // keeps its registry type.
                RegistryValueKind valKind = sourceKey.GetValueKind(valueName);
                destinationKey.SetValue(valueName, objValue, valKind);
            }

            //For Each subKey
            //Create a new subKey on destination
            //Call RecurseCopyKey recursively
            foreach (string sourceSubKeyName in sourceKey.GetSubKeyNames())
            {
                // Depth-first: a key's values are copied before its subkeys.
                RegistryKey sourceSubKey = sourceKey.OpenSubKey(sourceSubKeyName);
                RegistryKey destSubKey = destinationKey.CreateSubKey(sourceSubKeyName);
                RecurseCopyKey(sourceSubKey, destSubKey);
            }
        }
    }
}
