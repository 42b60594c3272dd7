/*
 * Manages save files in a Saves folder under Application.persistentDataPath, each named as the
 * tree name plus .txt. Path helpers build these names, and the other methods count, list, create,
 * empty or delete the files. getNumOfSaves and getSaveFilePath create the folder when it is
 * absent, while generateNewFile writes nothing if the folder is missing.
 */
using UnityEngine;
using System.IO;
public static class SaveSystem
{
    public static int numOfSaves;
    public static void clearSave(string fileName)
    {
        
        string path = getFullPathOfFileName(fileName);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        // Deleting and then recreating leaves a zero-length file, which getIsSaved reports as not
        // saved.
        generateNewFile(path);
    }

    public static void deleteSave(string fileName)
    {


        string path = getFullPathOfFileName(fileName);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    public static void generateNewFile(string filePath)
    {
        if (Directory.Exists(getFolderPath()))
        {
            // Dispose closes the stream that File.Create returns, so no open handle is left on the
            // new file.
            File.Create(filePath).Dispose();
        }
    }

    public static bool getIsSaved(string filePath)
    {
        if(File.Exists(filePath) && File.ReadAllText(filePath).Length > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static int getNumOfSaves()
    {
        string folderPath = getFolderPath();

        Directory.CreateDirectory(folderPath);
        var info = new DirectoryInfo(folderPath);
        // Every file in the folder is counted, whatever its extension.
        var fileInfo = info.GetFiles();

        return fileInfo.Length;

    }

    public static string getSaveNameAtIndex(int index)
    {
        string folderPath = getFolderPath();
        
        var info = new DirectoryInfo(folderPath);
        var fileInfo = info.GetFiles();
        // GetFiles promises no order, so an index only matches getNumOfSaves while the folder's
        // contents stay unchanged.
        var name = fileInfo[index].Name;
        // The name less its extension, so "my.tree.txt" gives "my.tree".
        return Path.GetFileNameWithoutExtension(name);
        
    }

    public static string getSaveFilePath(string fileName)
    {

        string folderPath = getFolderPath();


        if (!new DirectoryInfo(folderPath).Exists)
        {
            System.IO.Directory.CreateDirectory(folderPath); 
        }
        
        return folderPath + getFileWithExtention(fileName);

    }

    public static string getFolderPath()
    {
        return Application.persistentDataPath + "/Saves/";
    }

    public static string getFileWithExtention(string fileName)
    {
        return fileName + ".txt";
    }

    public static string getFullPathOfFileName(string fileName)
    {
        return getFolderPath() + getFileWithExtention(fileName);
    }
}
