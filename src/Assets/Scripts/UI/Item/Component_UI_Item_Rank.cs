/*
 * Fills one ranking row from the given values and renames its GameObject after the rank; the zero
 * is always prefixed, so rank 3 becomes "rank_03" and rank 12 becomes "rank_012".
 */
using UnityEngine;

public class Component_UI_Item_Rank : MonoBehaviour
{
    public UISprite Frame;
    public UILabel Rank;
    public UILabel Region;
    public UILabel Force;
    public UILabel Leader;
    public UILabel Record;
    public GameObject NewIcon;
    
	public void Init(Color color, int rank, string region, string force, string leader, int record, bool isNew)
    {
        Frame.color = color;
        Rank.text = rank.ToString();
        Region.text = region;
        Force.text = force;
        Leader.text = leader;
        Record.text = record.ToString();

        if (isNew)
        {
            NewIcon.SetActive(true);
        }
        else
        {
            NewIcon.SetActive(false);
        }
        gameObject.name = "rank_0" + rank;
	}
}
