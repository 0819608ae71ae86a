/*
 * Draws a rank label and an experience bar with a percent label, and keeps the last values in its
 * fields.
 */
using UnityEngine;

public class ExpBar : MonoBehaviour {

    public UIWidget widget;

    public UILabel lb_rank;
    public UILabel lb_exp;
    public UISprite sp_exp;

    public float barOffset;
    public float barMax = 100;

    public int rank;
    public int maxExp;
    public int currentExp;

    public void UpdateBar(int rank, int current, int max)
    {
        UpdateRank(rank);
        UpdateExp(current, max);
    }

    public void UpdateExp(int current, int max)
    {
        maxExp = max;
        UpdateExp(current);
    }

    /// <summary>
    /// Divides by the stored maxExp, so a max must first be set through UpdateExp(int, int) or
    /// UpdateBar.
    /// </summary>
    public void UpdateExp(int current)
    {
        currentExp = current;
        // Capped at 99, so the label never reads 100%.
        float percent = Mathf.Min(99, (float)current / (float)maxExp * 100);
        lb_exp.text = "" + percent.ToString("0") + "%";
        // With offset 0.1, max 1 and half the experience, the fill is 0.55.
        sp_exp.fillAmount = barOffset + (barMax - barOffset) * ((float)current / (float)maxExp);
    }

    public void UpdateRank(int r)
    {
        rank = r;

        lb_rank.text = "" + r;
    }
}
