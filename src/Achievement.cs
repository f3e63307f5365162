/// <summary>
/// Holds an achievement's name, description, sl and xp, set only through the constructor, which
/// takes description before name; the Localized properties look name and description up in
/// Localization on every read.
/// </summary>
public class Achievement
{
    public Achievement(string description, string name, int sl, int xp)
    {
        Name = name;
        Description = description;
        this.sl = sl;
        this.xp = xp;
    }

    public string Name { get; protected set; }
    public string Description { get; protected set; }
    public int sl { get; protected set; }
    public int xp { get; protected set; }

    public string LocalizedName { get { return Localization.instance.Get(Name); } }
    public string LocalizedDescription { get { return Localization.instance.Get(Description); } }
}
