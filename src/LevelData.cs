using System;
using System.Collections.Generic;

/// <summary>
/// A level as it is stored in its file: the elements keyed by grid position ("" + x + y), the
/// pieces, and the hint moves in order.
/// </summary>
[Serializable]
public class LevelData
{
    public Dictionary<string, Dictionary<string, object>> elementDetail;
    public List<List<object>> playerDetails;
    public List<int[][]> hintList;

    public LevelData(Dictionary<string, Dictionary<string, object>> elementDetail, List<List<object>> playerDetails, List<int[][]> hintList)
    {
        this.elementDetail = elementDetail;
        this.playerDetails = playerDetails;
        this.hintList = hintList;
    }
}
