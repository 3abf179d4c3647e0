/*
 * Static helpers for menus and settings: a mouse-click raycast picker, a folder loader for assets
 * of one type, screen resolution selection saved to PlayerPrefs, raw UTF-16 conversion between
 * strings and bytes, truck colour name parsing, and an integer conversion test.
 */
using UnityEngine;

public class Utils
{

    /// <summary>
    /// Uses Camera.main.
    /// </summary>
    static public GameObject GetClickedMenuItem()
    {
        return GetClickedMenuItem(Camera.main);
    }

    /// <summary>
    /// Returns the GameObject of the first collider hit by a ray from the mouse position. It
    /// returns null when the camera's GameObject is inactive, when the pointer lies outside the
    /// camera's viewport, or when nothing is hit.
    /// </summary>
    static public GameObject GetClickedMenuItem(Camera camera)
    {
        if (!camera.gameObject.active)
        {
            return null;
        }

        Vector3 clickPosition = Input.mousePosition;

        if (!camera.pixelRect.Contains(clickPosition))
        {
            return null;
        }

        RaycastHit hit;
        Ray ray = camera.ScreenPointToRay(clickPosition);

        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Use to find ALL of one object type in a resource path
    /// </summary>
    static public T[] GetAtPath<T>(string path)
    {

        System.Collections.ArrayList al = new System.Collections.ArrayList();
        // Lists only the files directly in this folder under Application.dataPath, not its
        // subfolders.
        string[] fileEntries = System.IO.Directory.GetFiles(Application.dataPath + "/" + path);

        foreach (string fileName in fileEntries)
        {
            // The file name follows the last separator, "/" or the backslash that Windows puts
            // before it.
            int index = fileName.LastIndexOfAny(new[] { '/', '\\' });
            string localPath = "Assets/" + path;

            if (index > 0)
                localPath += "/" + fileName.Substring(index + 1);

            // Entries that do not load as T come back null and are skipped.
            Object t = Resources.LoadAssetAtPath(localPath, typeof(T));

            if (t != null)
                al.Add(t);
        }
        // Copies the loaded assets into a typed array in file-listing order.
        T[] result = new T[al.Count];
        for (int i = 0; i < al.Count; i++)
            result[i] = (T)al[i];

        return result;
    }

    public static Resolution[] GetSupportedResolutions()
    {
        return Screen.resolutions;
    }

    /// <summary>
    /// Expects width_height, optionally followed by " (Instance)". For example, in "1280_720
    /// (Instance)" the underscore is at index 4, giving width "1280". The 14 characters from index
    /// 5 become "720" once the suffix is removed.
    /// </summary>
    public static void SetResolution(string resolutionValue)
    {
        var underscorePos = resolutionValue.IndexOf("_");
        var width = resolutionValue.Substring(0, underscorePos);
        var resolutionPartLength = resolutionValue.Length - underscorePos;
        var height = resolutionValue.Substring(underscorePos + 1, resolutionPartLength - 1);
        height = height.Replace(" (Instance)", string.Empty);

        Resolution[] resolutions = GetSupportedResolutions();

        foreach (Resolution resolution in resolutions)
        {
            // The resolution is applied fullscreen and saved only when the pair is a supported
            // resolution. The raw value, suffix included, is what gets saved, once per matching
            // entry.
            if (resolution.width == System.Convert.ToInt32(width) && resolution.height == System.Convert.ToInt32(height))
            {
                Screen.SetResolution(System.Convert.ToInt32(width), System.Convert.ToInt32(height), true);
                Debug.Log("Saving resolution as width = [" + width + "], Height = [" + height + "]");
                PlayerPrefs.SetString("resolution", resolutionValue);
            }
        }
    }

    /// <summary>
    /// Copies the UTF-16 code units unchanged, two bytes each, in the machine's byte order;
    /// GetString reverses this.
    /// </summary>
    public static byte[] GetBytes(string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    public static string GetString(byte[] bytes)
    {
        char[] chars = new char[bytes.Length / sizeof(char)];
        System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
        return new string(chars);
    }

    /// <summary>
    /// Matching ignores case. An unknown name logs an error and falls back to Black.
    /// </summary>
    public static TruckColor GetTruckColorFromString(string truckColor)
    {
        if (truckColor.ToLower() == "black")
            return TruckColor.Black;

        if (truckColor.ToLower() == "blue")
            return TruckColor.Blue;

        if (truckColor.ToLower() == "green")
            return TruckColor.Green;

        if (truckColor.ToLower() == "lightblue")
            return TruckColor.LightBlue;

        if (truckColor.ToLower() == "orange")
            return TruckColor.Orange;

        if (truckColor.ToLower() == "red")
            return TruckColor.Red;

        if (truckColor.ToLower() == "silver")
            return TruckColor.Silver;

        if (truckColor.ToLower() == "white")
            return TruckColor.White;

        if (truckColor.ToLower() == "yellow")
            return TruckColor.Yellow;

        Debug.LogError("No valid value for truckColor!");
        return TruckColor.Black;
    }

    /// <summary>
    /// used to check if a string is numeric
    /// </summary>
    /// <param name="value">any object that might be numeric</param>
    /// <returns>true or false depending on the test result</returns>
    public static bool IsNumeric(object value)
    {
        // True when Convert.ToInt64 succeeds. So the string "3.5" gives false, while the double
        // 3.5 gives true. Null also counts as numeric, since it converts to 0.
        bool isNumeric = false;

        try
        {
            System.Convert.ToInt64(value);
            isNumeric = true;
        }
        catch
        {
        }

        return isNumeric;
    }
}
