/*
 * Shows the player's rank, score and sprite, and on entering a trigger with a RankItemOther row,
 * passes that row's rank to the Rank component on its parent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RankItemPlayer : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI rank;
    [SerializeField] private TextMeshProUGUI score;
    [SerializeField] private Image flat;
    public void SetRank(int rank)
    {
        // Shows one more than the given rank, so 0 reads as 1, while RankItemOther shows its rank
        // unchanged.
        this.rank.text = (rank + 1).ToString();
    }
    public void SetScore(int score)
    {
        this.score.text = score.ToString();
    }
    public void SetFlat(Sprite flat)
    {
        this.flat.sprite = flat;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.TryGetComponent(out RankItemOther item))
        {
            Debug.Log(collision.gameObject.name);
            transform.parent.GetComponent<Rank>().SendMessage("OnCollideRankItem", item.rank);
        }
    }
}
