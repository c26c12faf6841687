/// <summary>
/// A single-column table row holding only a name.
/// </summary>
[System.Serializable]
public class Sheet1
{
    public string name;
}
