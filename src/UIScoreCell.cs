/*
 * Fills one leaderboard row with rank, name, score and picture, taken either from a nested score
 * dictionary or from plain values, and tints its background by rank parity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScoreCell : MonoBehaviour {
    [SerializeField]
    UILabel lb_rank;

    [SerializeField]
    UILabel lb_name;

    [SerializeField]
    UILabel lb_score;

    [SerializeField]
    UITexture tt_pic;

    [SerializeField]
    UISprite sp_bg;

    [SerializeField]
    UIButton btn_send;

    [SerializeField]
    Color oddRankColor;

    [SerializeField]
    Color evenRankColor;

    public void SetupCell(int rank, Dictionary<string, object> data) {
        // Names the object by its zero-padded rank, so rank 7 becomes "007".
        this.name = rank.ToString("000");

        if (rank % 2 == 0) {
            sp_bg.color = evenRankColor;
        }
        else {
            sp_bg.color = oddRankColor;
        }

        lb_rank.text = rank.ToString();
        // Expects "score" boxed as a long and "user" as a dictionary holding the strings "name"
        // and "id"; N0 adds group separators, e.g. 1234567 as 1,234,567 in an English culture.
        lb_score.text = ((long)data["score"]).ToString("N0");
        lb_name.text = (string)((Dictionary<string, object>)data["user"])["name"];
        string userID = (string)((Dictionary<string, object>)data["user"])["id"];

        // The picture is fetched by user id and applied only when a texture comes back.
        FBManager.GetProfilePicture(userID, (Texture texture) => {
            if (texture != null) {
                tt_pic.mainTexture = texture;
            }
            else {
                
            }
        });
    }

    public void SetupCell(int rank, int score, string userName, string thumbnailUrl)
    {
        this.name = rank.ToString("000");
        
        if (rank % 2 == 0) {
            sp_bg.color = evenRankColor;
        }
        else {
            sp_bg.color = oddRankColor;
        }
        
        lb_rank.text = rank.ToString();
        lb_score.text = score.ToString("N0");
        lb_name.text = userName;

        StartCoroutine(LoadThumbnail(thumbnailUrl));
    }

    IEnumerator LoadThumbnail(string thumbnailUrl)
    {
        WWW www = new WWW(thumbnailUrl);

        yield return www;

        Texture2D texture = www.texture;
        if (texture != null) {
            tt_pic.mainTexture = texture;
        }

        // Releases the request once its texture has been taken.
        www.Dispose();
    }
}
