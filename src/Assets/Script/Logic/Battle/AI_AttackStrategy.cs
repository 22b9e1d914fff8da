/*
 * Enemy AI for the attack strategy: it appends eleven actions to the base action list, led by
 * support, attack and alliance breaking, and reads its tuning values from the first entry of the
 * AI config's value list, building a default config when none is loaded.
 */
using UnityEngine;
using Pelsavan.Table;

public class AI_AttackStrategy : AI
{
    public AI_AttackStrategy() : base() { }
   
    public override void Init(LayoutManager_UI_Battle _manager, Component_Map _map, FSM _fsm)
    {
        base.Init(_manager, _map, _fsm);
    }

    protected override void SetActionList()
    {
        base.SetActionList();
        // Entries go in after whatever base.SetActionList added, in the order written here.
        actionList.Add(new Actoin(this.ExcuteSupport));
        actionList.Add(new Actoin(this.ExcuteAttack));
        actionList.Add(new Actoin(this.ExcuteBreak));
        actionList.Add(new Actoin(this.ExcuteFind));
        actionList.Add(new Actoin(this.ExcuteAppoint));
        actionList.Add(new Actoin(this.ExcuteCollect));
        actionList.Add(new Actoin(this.ExcuteAddOption_Room));
        actionList.Add(new Actoin(this.ExcuteAddOption_Atk));
        actionList.Add(new Actoin(this.ExcuteTraining));
        actionList.Add(new Actoin(this.ExcuteAddOption_Power));
        actionList.Add(new Actoin(this.ExcuteAlly));
    }

    protected override void SetConfig()
    {
        base.SetConfig();
        if (this.AiData != null)
        {
            AiValue = AiData.ValueList[0];
        }
        else
        {
            // With no loaded config data, a default ConfigData_AI is created, so AiValue is still
            // read from index 0.
            AiData = new ConfigData_AI();
            AiValue = AiData.ValueList[0];
        }
    }
}
