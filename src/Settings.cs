/*
 * Stores game settings as strings under one key in the current user's registry: board size,
 * interface choice, two volume percentages and a speech flag. Each getter falls back to its
 * default when the key or value is missing, and integers are written as text and parsed back.
 */
using System;
using Microsoft.Win32;

public class Settings
{
	private const int DEFAULT_BOARD_ROWS = 2;
	private const int DEFAULT_BOARD_COLUMNS = 3;
	private const string DEFAULT_UI = "B";
	private const int DEFAULT_VOLUME_MESSAGES = 100;
	private const int DEFAULT_VOLUME_MEMORYCARD = 100;
	private const string REGKEY = @"SOFTWARE\Pell Norrin\ZikornShpilBlind\Settings";

	public static int GetBoardRows() 
	{
		return GetInt("BoardRows", DEFAULT_BOARD_ROWS);
	}

	public static void SetBoardRows(int rows)
	{
		SetInt("BoardRows", rows);
	}

	public static int GetBoardColumns()
	{
		return GetInt("BoardColumns", DEFAULT_BOARD_COLUMNS);
	}

	public static void SetBoardColumns(int columns)
	{
		SetInt("BoardColumns", columns);
	}

	public static string GetUI()
	{
		return GetString("UI", DEFAULT_UI);
	}

	public static void SetUI(string ui)
	{
		SetString("UI", ui);
	}

	public static int GetVolumeMessages() 
	{
		return GetInt("VolumeMessages", DEFAULT_VOLUME_MESSAGES);
	}

	public static void SetVolumeMessages(int volumeMessages)
	{
		SetInt("VolumeMessages", volumeMessages);
	}

	public static int GetVolumeMemoryCard() 
	{
		return GetInt("VolumeMemoryCard", DEFAULT_VOLUME_MEMORYCARD);
	}

	public static void SetVolumeMemoryCard(int volumeMemoryCard)
	{
		SetInt("VolumeMemoryCard", volumeMemoryCard);
	}
	
	public static bool GetSpeechOutput()
	{
		// Only a stored 1 means on; 0 or any other number reads as off, and a missing value as on.
		int speechOutput = GetInt("SpeechOutput", 1);
		
		if (speechOutput == 1) {
			return true;
		} else {
			return false;
		}
	}

	public static void SetSpeechOutput(bool speechOutput)
	{
		if (speechOutput == true)
		{
			SetInt("SpeechOutput", 1);
		} else {
			SetInt("SpeechOutput", 0);
		}
	}
	
	private static int GetInt(string key, int defaultValue) 
	{
		// Convert.ToInt32 throws a FormatException if the stored text is not a number.
		return Convert.ToInt32(GetString(key, Convert.ToString(defaultValue)));
	}

	private static void SetInt(string key, int value) 
	{
		SetString(key, Convert.ToString(value));
	}

	private static string GetString(string key, string defaultStr) 
	{
		string retval = defaultStr;
		// Opened read-only; a missing key gives null and the default is returned.
		RegistryKey regKey = Registry.CurrentUser.OpenSubKey(REGKEY);
		if (regKey != null)
		{
			Object obj = regKey.GetValue(key);
			if (obj != null)
			{
				retval = obj.ToString();
			}
			regKey.Close();
		}
		return retval;
	}

	private static void SetString(string key, string value) 
	{
		// Opened for writing, and created together with any missing parent keys if absent.
		RegistryKey regKey = Registry.CurrentUser.OpenSubKey(REGKEY, true);
		if (regKey == null)
		{
			regKey = Registry.CurrentUser.CreateSubKey(REGKEY);
		}
		regKey.SetValue(key, value);
		regKey.Close();
	}
}
