using UnityEngine;

/// <summary>
/// Drag rule: a card under the bar dropped on an equal card above it in the same mult group reduces
/// them to 1.
/// </summary>
public class RlRuleXdivXTo1 : RlRuleSnapTargetBase {
    bool m_StartCardIsAbove = true;

    public RlRuleXdivXTo1() {
    }

    static readonly Color INVISIBLE = new Color(0, 0, 0, 0);

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card) {
        m_CardStart = null;
        StartSnapTarget();
        if (_Card == null) {
            return false;
        }

        if (MthLevelInst.m_Instance.CardIsOnDeck(_Card)) {
            return false;
        }

        // La carte est pose sur une plateau principal en mult
        MthCardBase mcbParent = _Card.m_Parent;
        if (mcbParent == null || mcbParent.GetType() != typeof(MthCardGroupMult)) {
            return false;
        }

        // Recupere si la carte est placee sous la barre
        MthCardGroupMult mcgmParent = (MthCardGroupMult)mcbParent;
        foreach (MthCardGroupBase.EqtGroupElt eqt in mcgmParent.m_LEqtGroupElt) {
            if (eqt.m_Value == _Card) {
                m_StartCardIsAbove = eqt.m_Positiv;
                break;
            }
        }

        // Oblige que la carte soit en dessous la barre de division
        if (m_StartCardIsAbove) {
            return false;
        }

        bool bFound = false;
        // Chercher les cartes au dessus de la barre de division
        foreach (MthCardGroupBase.EqtGroupElt eqt in mcgmParent.m_LEqtGroupElt) {
            MthCardBase cardFound = eqt.m_Value;
            if (cardFound != _Card
                    && eqt.m_Positiv != m_StartCardIsAbove
                    && cardFound.IsSameValue(_Card)) {
                RlSnapTarget rst = new RlSnapTarget(RlRuleSnapTargetBase.On(cardFound), this,
                                                    cardFound, RlSnapTarget.Orientation.Complete);
                RegisterSnapTarget(rst);
                bFound = true;
            }
        }
        return bFound;
    }


    static bool IsSameOrOppositeValue(MthCardBase egeValue, MthCardBase _Card) {
        return egeValue.IsSameValue(_Card) || egeValue.IsOppositeValue(_Card);
    }

    public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card) {
        MthLevelInst.AddAMove();
        MthCardBase mcbEltOseur;
        MthCardBase mcbEltVictime;

        // With m_StartCardIsAbove always false here, the dragged card is removed and the target
        // becomes the result.
        if (m_StartCardIsAbove) {
            // Si l'element enfonce est en haut
            mcbEltOseur = m_RSTFound.m_AssociatedCard;
            mcbEltVictime = m_CardStart;
        } else {
            // Si l'element enfonce est en dessous
            mcbEltOseur = m_CardStart;
            mcbEltVictime = m_RSTFound.m_AssociatedCard;
        }


        // On ne fait que enlever le bon sous mult du group mult.
        m_CardStart.m_IsPhantom = false;
        ActionSerie AS = new ActionSerie();
        AS.AddAction(new ActionCardDestroy(mcbEltOseur));

        // Same value gives 1, otherwise -1.
        float fNewVal = mcbEltOseur.IsSameValue(mcbEltVictime) ? 1.0f : -1.0f;
        MthCardEltNum mcenEquipe = new MthCardEltNum(fNewVal, RlRuleMgr.GetPreferedCardType());
        ActionCardReplace acr = new ActionCardReplace(mcbEltVictime, mcenEquipe);
        AS.AddAction(acr);
        AS.AddAction(new ActionBlockInput(m_Name));
        StartAction(AS);

        ActionPlaySound aps = ActionPlaySound.CreatePlaySoundDefault(
                                  "Sons/SndEff_A_XdivXTo1");
        StartAction(aps);

        // on clone l' element victime qui sera foudroye et qu'on n'aura plus jamais
        // acces pour l'utiliser pour les animations sur cloune.
        MthCardBase cloneForAnim = mcbEltVictime.Clone();

        Vector2 GVictime = cloneForAnim.GetGlobalPos();
        Vector2 GSizeVictime = cloneForAnim.GetGlobalSize();
        // Grows to 1.2 times, offset a tenth of its size up-left, for 0.1 s, then shrinks to zero
        // toward its centre over 0.3 s.
        Vector2 beforeZoom = cloneForAnim.m_ZoomGlobal * 1.2f;

        AS = new ActionSerie();
        AS.AddAction(new ActionDrawCard(cloneForAnim,
                                        GVictime - GSizeVictime * 0.1f,
                                        beforeZoom,
                                        0.1f
                                       ));
        AS.AddAction(new ActionDrawCard(cloneForAnim,
                                        GVictime + GSizeVictime * 0.5f,
                                        Vector2.zero,
                                        0.3f
                                       ));
        StartAction(AS);
        return true;
    }
}
