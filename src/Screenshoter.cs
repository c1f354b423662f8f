/*
 * Editor helper, active in edit mode too, that saves a screenshot from its context menu. It makes
 * sure the folder under Application.dataPath exists, then captures the game view named from
 * NameScreenshotFile, with the chosen format's name as the extension.
 */
using UnityEngine;
using System.IO;


[ExecuteInEditMode]
public class Screenshoter : MonoBehaviour
{

    public enum FormatImage { jpeg, png, bmp };

    [Header("Путь куда сохранить")]
    public string Path = "/Screenshots/";
    [Header("Название файла")]
    public string NameScreenshotFile = "Screenshot";
    [Header("Расширение файла")]
    public FormatImage Format = FormatImage.png;
    [Header("Множитель размера выбранного раширения (Чем больше качество тем больше ждать пока сделается скриншот)")]
    [Range(1, 10)]
    public int SuperSize = 1;

    [ContextMenu("Screenshot")]
    public void Screenshot()
    {
        Debug.Log(Application.dataPath);

        if (!Directory.Exists(Application.dataPath + Path))
            Directory.CreateDirectory(Application.dataPath + Path);

        // SuperSize multiplies the resolution, so a value of 2 on a 1920x1080 view gives
        // 3840x2160.
        Application.CaptureScreenshot("Assets/" + Path + NameScreenshotFile + "." + Format.ToString(), SuperSize);

    }


}
