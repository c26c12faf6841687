/// <summary>
/// One row of the soldier table from the bundled JSON. It holds three image names, five per-star
/// strings and four numeric stats.
/// </summary>
[System.Serializable]
public class soldier
{
    public int id;
    public string name;
    public string img1;
    public string img2;
    public string img3;
    public string star1Random;
    public string star2Random;
    public string star3Random;
    public string star4Random;
    public string star5Random;
    public float huiFu;
    public float baoJi;
    public float baoJiShangHai;
    public float lengQue;
}
