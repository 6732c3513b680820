/*
 * Scores a finished level for an MthLevelInst. ComputeResult turns the move count, the elapsed
 * time and the share of the player's answer that matches the level's best solution into three
 * penalties, each scaled by m_MaxPntPerLine, and subtracts them from m_MaxPntPerLevel. The star
 * count comes from separate pass/fail checks, not from the points. The constructor stores each new
 * instance in the static m_Inst, so the most recently constructed result is reachable globally.
 */
using UnityEngine;

public class MthLevelResult
{
    public static MthLevelResult m_Inst = null;
    public MthLevelInst m_LevelInst;
    public int m_NbMove;
    public float m_Time;
    public float m_PercentSimplification;
    public int m_NbPntMove;
    public int m_NbPntTimer;
    public int m_NbPntSimplification;
    public int m_NbPntTot;
    public int m_NbStar;
    public int m_MaxPntPerLine = 33000;


    public int m_MaxPntPerLevel = 100000;
    public MthLevelResult(MthLevelInst _LevelInst)
    {
        this.m_LevelInst = _LevelInst;

        m_Inst = this;
    }

    // Informations utiles pour le calcul des etoiles
    public bool m_CaisseIsOnLeftSide;
    public MthCardGroupAdd m_PlayerSolution;
    public MthCardGroupAdd m_EmptySide;
    public MthCardGroupAdd m_BestSolution;
    public MthCardBase[] m_LFound;
    public bool[] m_LIsGood;

    public float GetPercentSimplification()
    {
        // When no match array was built, either because there is no best solution or because the
        // player's side has no elements, the answer counts as fully simplified (1.0). Otherwise it
        // is the fraction of player elements that were matched, for example 3 of 4 gives 0.75.
        if (m_LIsGood == null || m_LIsGood.Length == 0)
        {
            return 1.0f;
        }
        float count = 0.0f;
        foreach (bool isGood in m_LIsGood)
        {
            if (isGood)
            {
                count++;
            }
        }
        return count / m_LIsGood.Length;
    }

    public bool WasFullySimplified()
    {
        return GetPercentSimplification() == 1.0f;
    }

    public bool HadNoUselessMoves()
    {
        // Compares the global move count with the level's bestCount, for example a best count of 8
        // accepts 8 moves but not 9.
        return MthLevelInst.GetNbMove() <= m_LevelInst.m_Pto.m_BestCountPossible;
    }

    void AnalyseSolution()
    {
        if (m_LevelInst.m_Pto.m_BestSolution == null)
        {
            return;
        }
        // The side that holds the card returned by FindX counts as the empty side, and the
        // opposite side is taken as the player's solution.
        MthCardBase _Meeb = MthLevelInst.m_Instance.FindX();
        m_CaisseIsOnLeftSide = MthLevelInst.m_Instance.CardIsOnLeftBoard(_Meeb);
        if (this.m_CaisseIsOnLeftSide)
        {
            this.m_PlayerSolution = (MthCardGroupAdd)MthLevelInst.m_Instance.GetEqtLine().m_RightSide;
            this.m_EmptySide = (MthCardGroupAdd)MthLevelInst.m_Instance.GetEqtLine().m_LeftSide;
        }
        else
        {
            this.m_PlayerSolution = (MthCardGroupAdd)MthLevelInst.m_Instance.GetEqtLine().m_LeftSide;
            this.m_EmptySide = (MthCardGroupAdd)MthLevelInst.m_Instance.GetEqtLine().m_RightSide;
        }
        m_BestSolution = MthLevelInst.m_Instance.m_Pto.m_BestSolution;
        m_LFound = new MthCardBase[m_BestSolution.m_LEqtGroupElt.Count];
        // m_LFound is indexed by expected element and stays null where nothing matched. m_LIsGood
        // is indexed by player element.
        m_LIsGood = new bool[m_PlayerSolution.m_LEqtGroupElt.Count];

        // verifier que chacun des elements de la solution se trouve dans la solution du joueur
        for (int iSol = 0; iSol < m_BestSolution.m_LEqtGroupElt.Count; iSol++)
        {
            MthCardGroupBase.EqtGroupElt eltAttendu = m_BestSolution.m_LEqtGroupElt[iSol];
            for (int iPlayer = 0; iPlayer < m_PlayerSolution.m_LEqtGroupElt.Count; iPlayer++)
            {
                MthCardGroupBase.EqtGroupElt eltJoueur = m_PlayerSolution.m_LEqtGroupElt[iPlayer];
                // Greedy one-to-one matching: a player element that has already been matched
                // cannot satisfy a second expected element.
                if (m_LIsGood[iPlayer])
                {
                    continue;
                }
                if (eltJoueur.m_Positiv != eltAttendu.m_Positiv)
                {
                    continue;
                }
                // A match needs the same sign and an equal absolute value (CompareAbsoluteValue
                // returns 0). A player element of type MthCardGroupMult must also pass
                // VerifyGoodSolution.
                if (eltJoueur.m_Value.CompareAbsoluteValue(eltAttendu.m_Value) != 0)
                {
                    continue;
                }
                if (eltJoueur.m_Value.GetType() == typeof(MthCardGroupMult))
                {
                    MthCardGroupMult cgm = (MthCardGroupMult)eltJoueur.m_Value;
                    if (!cgm.VerifyGoodSolution(eltAttendu.m_Value))
                    {
                        continue;
                    }
                }
                m_LIsGood[iPlayer] = true;
                m_LFound[iSol] = eltJoueur.m_Value;
                break;
            }
        }
    }

    private int ComputeNbStars(float _Percent)
    {
        // Maps a fraction to 0–3 stars, for example 0.5 gives floor(2.0) = 2, 0.8 gives floor(3.2)
        // = 3, and 1.0 gives 4, which is capped to 3.
        return Mathf.Min(3, Mathf.FloorToInt(4 * _Percent));
    }

    public void ComputeResult()
    {
        int _BestMove = m_LevelInst.m_Pto.m_BestCountPossible;

        this.m_NbMove = MthLevelInst.GetNbMove();
        // The relative excess over the best count, for example a best count of 10 with 12 moves
        // gives (12 − 10) / 10 = 0.2.
        float _PercentVariationMove = (this.m_NbMove - _BestMove) / (float)_BestMove;
        m_NbPntMove = PercentOfMaxPntPerLine(_PercentVariationMove);

        this.m_Time = m_LevelInst.m_Timer.GetLastUpdatedTimeSinceStart();
        // The reference time is half of the timer's maximum, so with m_TimeMax 120 and 90 seconds
        // elapsed the variation is (90 − 60) / 60 = 0.5.
        float _BestTime = m_LevelInst.m_Timer.m_TimeMax / 2f;
        float _PercentVariationTime = (this.m_Time - _BestTime) / _BestTime;
        m_NbPntTimer = PercentOfMaxPntPerLine(_PercentVariationTime);

        // This call must come before GetPercentSimplification, because it builds the m_LIsGood
        // array that the percentage is read from.
        AnalyseSolution();
        this.m_PercentSimplification = GetPercentSimplification();
        // The penalty grows with the unmatched share: full simplification gives 0, and 0.75
        // matched gives 0.25.
        m_NbPntSimplification = PercentOfMaxPntPerLine(1 - m_PercentSimplification);

        m_NbPntTot = m_MaxPntPerLevel - m_NbPntMove - m_NbPntTimer - m_NbPntSimplification;

        int _SimplificationStar = WasFullySimplified() ? 1 : 0;
        int _NbMoveStar = HadNoUselessMoves() ? 1 : 0;
        // Every finished level earns one star, plus one for full simplification and one for no
        // surplus moves, so the result ranges from 1 to 3.
        m_NbStar = 1 + _SimplificationStar + _NbMoveStar;
    }

    private int PercentOfMaxPntPerLine(float _Percent)
    {
        // Scales the MathUtil.AsPercent conversion of the value by the per-line maximum and rounds
        // to the nearest integer.
        return Mathf.RoundToInt(m_MaxPntPerLine * MathUtil.AsPercent(_Percent));
    }
}
