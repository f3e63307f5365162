/*
 * Saves and restores graphics options as a small XML fragment and pushes them to the engine.
 * Seralize writes a Graphics element whose children hold the grass flag and the integer values of
 * the life bar, model quality and antialiasing modes. Only the grass flag is stored on the
 * instance; the other three live in static settings classes. Deserealize reads the same names
 * back, setting grass on a new instance and writing the others straight into those static classes,
 * so loading changes them before Apply is ever called.
 */
using System.Text;
using System.Xml;
using UnityEngine;

public class GraphicsSettings
{
    #region Serialize/Derealize
    /// <summary>
    /// Element and attribute names shared by Seralize and Deserealize; renaming one changes the
    /// stored format, and previously saved profiles would no longer match on load.
    /// </summary>
    private static string GraphicsSettingsTag = "Graphics";
    private static string GrassRenderTag = "grrend";
    private static string LifeBarRendTag = "lbrend";
    private static string ModelQualitTag = "mqual";
    private static string AAQualityTag = "aaqual";
    private static string isActiveAtt = "isActive";
    private static string valueAtt = "value";

    public string Seralize()
    {
        StringBuilder resultBuilder = new StringBuilder(300);
        resultBuilder.AppendFormat("<{0}>", GraphicsSettingsTag);
        // A bool formats as True or False, which bool.TryParse accepts when the value is read
        // back.
        resultBuilder.AppendFormat("<{0} {1}=\"{2}\"/>", GrassRenderTag, isActiveAtt, GrassRendering);
        resultBuilder.AppendFormat("<{0} {1}=\"{2}\"/>", LifeBarRendTag, valueAtt, (int)LifebarSettings.CurrentLifeBarsRendering);
        resultBuilder.AppendFormat("<{0} {1}=\"{2}\"/>", ModelQualitTag, valueAtt, (int)LodSettings.CurrentModelQuality);
        resultBuilder.AppendFormat("<{0} {1}=\"{2}\"/>", AAQualityTag, valueAtt, (int)AntiAliasingSettings.CurrentAntialiasingMode);
        resultBuilder.AppendFormat("</{0}>", GraphicsSettingsTag);

        return resultBuilder.ToString();
    }

    public static GraphicsSettings Deserealize(XmlElement profile)
    {
        GraphicsSettings settings = new GraphicsSettings();
        // The XPath is the bare tag name, so only a direct child of profile named Graphics is
        // found; without one, every setting keeps its default.
        XmlElement graphicsElement = (XmlElement)profile.SelectSingleNode(string.Format("{0}", GraphicsSettingsTag));
        if (graphicsElement != null)
        {
            foreach (var node in graphicsElement.ChildNodes)
            {
                XmlElement el = (XmlElement)node;

                if (el.Name == GrassRenderTag)
                {
                    bool val = false;
                    // If the attribute is missing or unparsable, TryParse fails and the current
                    // value is left as it was.
                    if (bool.TryParse(el.GetAttribute(isActiveAtt), out val))
                    {
                        settings.GrassRendering = val;
                    }
                }
                else if (el.Name == LifeBarRendTag)
                {
                    int val = 2;
                    if (int.TryParse(el.GetAttribute(valueAtt), out val))
                    {
                        // The integer is cast to the enum without a range check, so any stored
                        // number is taken as is.
                        LifebarSettings.CurrentLifeBarsRendering = (LifeBarRenderingType)val;
                    }
                }
                else if (el.Name == ModelQualitTag)
                {
                    int val = 2;
                    if (int.TryParse(el.GetAttribute(valueAtt), out val))
                    {
                        LodSettings.CurrentModelQuality = (ModelQuality)val;
                    }
                }
                else if (el.Name == AAQualityTag)
                {
                    int val = 0;
                    if (int.TryParse(el.GetAttribute(valueAtt), out val))
                    {
                        AntiAliasingSettings.CurrentAntialiasingMode = (AAMode)val;
                    }
                }
            }
        }
        return settings;
    }
    #endregion

    #region GRASS
    public bool GrassRendering { get; set; }
    #endregion

    public GraphicsSettings()
    {
        // Grass defaults to on, so a profile with no grrend element, or an unparsable value, loads
        // with grass drawn.
        GrassRendering = true; // default
    }

    public void Apply(bool withAA = false)
    {
        GrassParent.Set(GrassRendering);
        // The LOD limit is read from LodSettings, which a preceding Deserealize may just have
        // changed.
        QualitySettings.maximumLODLevel = LodSettings.MaxLodValue;

        // Antialiasing is written only when withAA is true; with the default false, the current
        // QualitySettings.antiAliasing is left untouched.
        if (withAA)
        {
            QualitySettings.antiAliasing = AntiAliasingSettings.AAValue;
        }
    }
}
