/*
 * Sets or removes Internet Explorer's SessionMerging value under the current user's Main key, then
 * starts IEXPLORE.EXE with a fixed login URL and kills its own process. A first argument of
 * "delete", in any case, runs DelKey; anything else runs SetKey. Both check IsRegeditItemExist
 * first, and registry errors are printed without stopping the launch.
 */
using System;
using Microsoft.Win32;

namespace SetIENewSessionOp
{
    class Program
    {
		private static string KeyPath = @"Software\Microsoft\Internet Explorer\Main";
		private static string KeyName = "SessionMerging";	
		private static RegistryKey MainKey = Registry.CurrentUser;
        static void Main(string[] args)
        {
			// With no argument the action is empty, so the code falls through to SetKey.
			string action = args.Length > 0 ? args[0] : String.Empty;
			try
			{
				if (action.Equals(@"delete", StringComparison.CurrentCultureIgnoreCase))
				{
					DelKey();
				}
				else
				{
					SetKey();
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			System.Diagnostics.Process.Start("IEXPLORE.EXE", "https://erp.portal.example/Login.aspx?mutiuser='1'");
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
		#region 设置注册表信息
		/// <summary>
		/// Deletes the value when it exists; when it is absent, it creates the key and writes 1
		/// instead.
		/// </summary>
		private static void DelKey()
		{
			if (IsRegeditItemExist())
			{
				using (RegistryKey key = MainKey.OpenSubKey(KeyPath, true))
				{
					key.DeleteValue(KeyName);
					key.Close();
				}
			}
			else
			{
				using (RegistryKey key = MainKey)
				{
					RegistryKey newItem = key.CreateSubKey(KeyPath);
					newItem.SetValue(KeyName, 1);
					newItem.Close();
					key.Close();
				}
			}

		}
		/// <summary>
		/// Writes 0 in both branches; CreateSubKey handles a missing Main key.
		/// </summary>
		private static void SetKey()
		{
			if (IsRegeditItemExist())
			{
				using (RegistryKey key = MainKey)
				{
					RegistryKey Item = key.OpenSubKey(KeyPath, true);
					Item.SetValue(KeyName, 0);
					Item.Close();
					key.Close();
				}
			}
			else
			{
				using (RegistryKey key = MainKey)
				{
					RegistryKey newItem = key.CreateSubKey(KeyPath);
					newItem.SetValue(KeyName, 0);
					newItem.Close();
					key.Close();
				}
			}
		}
		/// <summary>
		/// Returns true only when a value name under Main matches KeyName, ignoring case; a missing
		/// Main key gives false.
		/// </summary>
		private static bool IsRegeditItemExist()
		{
			string[] valueNames;
			bool isexist = false;
			using (RegistryKey key = MainKey)
			{
				RegistryKey item = key.OpenSubKey(KeyPath);
				if (item != null)
				{
					valueNames = item.GetValueNames();
					if (valueNames != null && valueNames.Length > 0)
					{
						foreach (string valueName in valueNames)
						{
							if (valueName.Equals(KeyName, StringComparison.CurrentCultureIgnoreCase))
							{
								key.Close();
								isexist = true;
								break;
							}
						}
					}
					item.Close();
				}
				key.Close();
                
			}
			return isexist;
		}
		#endregion
    }
}
