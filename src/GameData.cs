/*
 * Stores UserData as XML in UserData.xml under Utils.getDataPath(): WriteUserData creates the
 * folder and overwrites the file, and ReadUserData gives back what was written. UserData.Instance
 * calls ReadUserData on first use.
 */
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps UserData in UserData.xml under the data path.
/// </summary>
public class GameData
{
    static GameData instance;

    public static GameData Instance
    {
        get
        {
            if (instance == null) instance = new GameData();
            return instance;
        }
    }

    XmlSerializer serializer = new XmlSerializer(typeof(UserData));

    string UserDataPath
    {
        get { return Utils.getDataPath() + "/UserData.xml"; }
    }

    public void WriteUserData()
    {
        // Read before the file is opened for writing.
        UserData data = UserData.Instance;
        Directory.CreateDirectory(Utils.getDataPath());
        using (FileStream stream = File.Create(UserDataPath))
        {
            serializer.Serialize(stream, data);
        }
    }

    public UserData ReadUserData()
    {
        // A missing file is no error: the player starts from UserData's defaults.
        if (!File.Exists(UserDataPath)) return new UserData();
        using (FileStream stream = File.OpenRead(UserDataPath))
        {
            return (UserData)serializer.Deserialize(stream);
        }
    }
}
