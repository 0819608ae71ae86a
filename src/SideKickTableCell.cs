/*
 * Fills a sidekick cell from one stats row: the base call stores its index, then the name, level,
 * skill cooldown, description, skin and grade badge are set.
 */
using Google2u;
using UnityEngine;

public class SideKickTableCell : CharacterTableCell
{
    public void SetupCell(int idx, SideKickStatsRow data)
    {
        base.SetupCell(idx);

        lb_name.text = Localization.Get(data.Name, true);
        spn_level.SetNumber(data.Level);
        lb_time.text = data.SkillCD.ToString();
        lb_desc.text = Localization.Get(data.Description, true);
        sp_pic.spriteName = data.Skin;

        sp_grade.spriteName = GetGradeSpriteName(data.Grade);
    }
}
