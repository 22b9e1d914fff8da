/*
 * Enemy AI for the neutral strategy: it appends fourteen actions after the base ones, in four
 * groups that open with alliance, appointment, room and search, and reads its tuning values from
 * the second entry of the AI config's value list. SetConfig guards that index and falls back to a
 * default config when the loaded one is missing or too short.
 */
using UnityEngine;
using Pelsavan.Table;

public class AI_NeutralStrategy : AI
{
    public AI_NeutralStrategy() : base() { }

    public override void Init(LayoutManager_UI_Battle _manager, Component_Map _map, FSM _fsm)
    {
        base.Init(_manager, _map, _fsm);
    }

    protected override void SetActionList()
    {
        base.SetActionList();
        actionList.Add(new Actoin(this.ExcuteAlly));
        actionList.Add(new Actoin(this.ExcuteAppoint));
        actionList.Add(new Actoin(this.ExcuteAddOption_Room));
        actionList.Add(new Actoin(this.ExcuteFind));

        actionList.Add(new Actoin(this.ExcuteSupport));
        actionList.Add(new Actoin(this.ExcuteAttack));
        actionList.Add(new Actoin(this.ExcuteAddOption_Def));
        actionList.Add(new Actoin(this.ExcuteAddOption_Gold));

        actionList.Add(new Actoin(this.ExcuteTraining));
        actionList.Add(new Actoin(this.ExcuteAddOption_Wisdom));
        actionList.Add(new Actoin(this.ExcuteAddOption_Power));
        actionList.Add(new Actoin(this.ExcuteAddOption_Charm));

        actionList.Add(new Actoin(this.ExcuteCollect));
        actionList.Add(new Actoin(this.ExcuteBreak));
    }

    protected override void SetConfig()
    {
        base.SetConfig();
        // Index 1 needs at least two entries, so a loaded config with only one entry is replaced
        // entirely, not just the value read from it.
        if (this.AiData != null && AiData.ValueList.Count > 1)
        {
            AiValue = AiData.ValueList[1];
        }
        else
        {
            AiData = new ConfigData_AI();
            AiValue = AiData.ValueList[1];
        }
    }
}
