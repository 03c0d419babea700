/*
 * Wraps the saved account and offers file helpers that store objects with BinaryFormatter or a
 * single text line, all under a per-platform folder chosen by pathForDocumentsFile.
 */
using UnityEngine;
using System;
using System.IO; 
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class SaveData
{
	public Account  m_Account = new Account();

	public SaveData ()
	{
	}

    public void SetAccount(Account pAccount)
    {
        // Stamps the given account itself with the local save time before keeping a reference to
        // it.
        pAccount.m_tSaveTime = System.DateTime.Now;
        m_Account = pAccount;
    }

    public Account GetAccount()
    {
        return m_Account;
    }

	public void SaveGameData<T>(T t, string filename) 
	{
		string path = pathForDocumentsFile(filename);
		
		BinaryFormatter bf = new BinaryFormatter();
		// FileMode.Create overwrites any existing file.
		FileStream file = new FileStream(path, FileMode.Create); 
		bf.Serialize(file, t);
		
		file.Close();
	}
	
	
	public T LoadGameData<T>(string filename) 
	{
		string path = pathForDocumentsFile(filename);
		
		BinaryFormatter bf = new BinaryFormatter();
		// FileMode.Open throws FileNotFoundException when the file is absent, which IsHaveFile can
		// check first; the finally block closes the file even when deserialization throws.
		FileStream file = new FileStream(path, FileMode.Open); 
		
		T data;
		try
		{
			data=(T)bf.Deserialize(file);
		}
		finally
		{
			file.Close();
		}
		
		return data;
	}
	
	
	public bool IsHaveFile(string filename)
	{
		string path = pathForDocumentsFile(filename);
		
		if(File.Exists(path) == false)
		{
			return false;
		}
		
		return true;
	}
	
	public void writeStringToFile(string str, string filename)
	{
		string path = pathForDocumentsFile(filename);
		
		
		FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
		StreamWriter  sw = new StreamWriter(fs);
		sw.WriteLine(str);
		
		sw.Close();
		fs.Close();
		
	}
	
	public string readStringFromFile(string filename)
	{
		string path = pathForDocumentsFile(filename);
		
		if(File.Exists(path))
		{
			FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
			StreamReader sr = new StreamReader(fs);
			
			string ret=null;
			
			// Only the first line is read; writeStringToFile writes one line plus a newline, which
			// ReadLine drops.
			ret = sr.ReadLine();
			sr.Close();
			fs.Close();
			
			return ret;
		}
		return null;
	}


	
	public string pathForDocumentsFile(string filename)
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS dataPath ends in "/Data" inside the app bundle; dropping those 5 characters
            // and then the bundle folder gives its parent, so "/x/App.app/Data" leads to
            // "/x/Documents/file".
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(System.IO.Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            // Uses the parent folder of persistentDataPath.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = Application.dataPath;
            // Elsewhere the file sits beside the data folder; in the Editor that is the project
            // folder above Assets.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }
}
