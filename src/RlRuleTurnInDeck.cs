/*
 * Turns a card that lies on the deck when it is double-clicked, playing a half-second turn and a
 * sound while input is blocked under the rule's name; capsule cards and cards not on the deck are
 * refused.
 */
using UnityEngine;

public class RlRuleTurnInDeck: RlRuleBase
{
    public RlRuleTurnInDeck()
    {
        m_Name = "TurnInDeck";
    }

    public override bool AcceptEvt(MouseUtil.Type _Type)
    {
        return (_Type == MouseUtil.Type.DoubleClic);
    }

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        if (_Card == null)
        {
            return false;
        }
        // Ne pas retourner les capsules !!
        if (_Card.GetType() == typeof( MthCardCapsule) )
        {
            return false;
        }
        if (!MthLevelInst.m_Instance.CardIsOnDeck(_Card))
        {
            return false;
        }

        return true;
    }

    public override bool ExecuteDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        if (_Card == null)
        {
            Debug.Log("Card Null in TurnInDeck DragEnd");
            return false;
        }

        // A drop within 30 units of the start on both axes counts as a double click: a move of
        // 20,25 turns the card, while 40 on either axis returns false and turns nothing.
        Vector2 deltaDrag = _Evt.m_MousePos - _Evt.m_MouseStartPos;
        if (Mathf.Abs(deltaDrag.x) < 30 && Mathf.Abs(deltaDrag.y) < 30)
        {
            // doubleclic
            ExecuteClic(_Evt, _Card);
            _Card.m_IsPhantom = false;
            return true;
        }

        return false;
    }


    public override void ExecuteClic( MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        TurnCard(_Card);
    }

    void TurnCard(MthCardBase _Card)
    {
        // The turn and the input block share one series; the sound is started separately.
        ActionSerie AS = new ActionSerie();
        ActionCardTurn act = new ActionCardTurn(_Card, 0.5f);
        AS.AddAction(act);
        ActionBlockInput abi = new ActionBlockInput(m_Name);
        AS.AddAction(abi);
        StartAction(AS);

        StartAction( ActionPlaySound.CreatePlaySoundDefault( "Sons/SndEff_T_TurnInDeck" ));
    }
}
