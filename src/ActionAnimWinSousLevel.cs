/*
 * Base class for the sub-level win animations, supplying builders that return ready-made action
 * sequences for a card. The builders cover a straight move to a point 100 units above screen
 * centre, an arcing move there that ends by destroying the card, an eight-step squash-and-stretch
 * with sound, and a general arc to any destination. Callers place these inside their own serial or
 * parallel actions and drive them.
 */
using UnityEngine;

public class ActionAnimWinSousLevel : ActionCardBase
{
	public ActionCardGoTo CreateAnimGoToCenter(MthCardBase mcb)
	{
		Vector2 whereFinal = new Vector2();
		// Subtracting half the card size and adding half of m_DecalCardX/Y centres the card; the
		// extra -100 on y lifts it above mid-screen.
		whereFinal.x = GUIUtil.IpadScreen.x / 2 - mcb.m_WhereGlobal.width / 2 + mcb.m_DecalCardX / 2;
		whereFinal.y = GUIUtil.IpadScreen.y / 2 - mcb.m_WhereGlobal.height / 2 + mcb.m_DecalCardY / 2 - 100;
		
		return new ActionCardGoTo(mcb, whereFinal, 800);
	}

	public ActionSerie CreateAnimGoToCenterCurb(MthCardBase mcb)
	{
		Vector2 whereFinal = new Vector2();
		whereFinal.x = GUIUtil.IpadScreen.x / 2 - mcb.m_WhereGlobal.width / 2 + mcb.m_DecalCardX / 2;
		whereFinal.y = GUIUtil.IpadScreen.y / 2 - mcb.m_WhereGlobal.height / 2 + mcb.m_DecalCardY / 2 - 100;

		Vector2 wherePos = mcb.GetGlobalPos();
		
		ActionSerie theAction = new ActionSerie();
		
		ActionPlaySound thePlaySound = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_CardsToBox");
		theAction.AddAction(thePlaySound);
		Vector2 vct;
		// Three waypoints at 25%, 50% and 75% of the way, raised by 25, 40 and 25, approximate an
		// arc. For example, from x 0 to x 400 they sit at x 100, 200 and 300. Segment speeds rise
		// from 400 to 700 along the path.
		float startLerpRatio = 0.25f;
		vct.x = wherePos.x * (1.0f - startLerpRatio) + startLerpRatio * whereFinal.x;
		vct.y =  wherePos.y * (1.0f - startLerpRatio) + startLerpRatio * whereFinal.y;
		vct.y -= 25;		
		theAction.AddAction(new ActionCardGoTo(mcb, vct, 400));
		startLerpRatio = 0.5f;
		vct.x = wherePos.x * (1.0f - startLerpRatio) + startLerpRatio * whereFinal.x;
		vct.y =  wherePos.y * (1.0f - startLerpRatio) + startLerpRatio * whereFinal.y;
		vct.y -= 40;		
		theAction.AddAction(new ActionCardGoTo(mcb, vct, 500));
		startLerpRatio = 0.75f;
		vct.x = wherePos.x * (1.0f - startLerpRatio) + startLerpRatio * whereFinal.x;
		vct.y =  wherePos.y * (1.0f - startLerpRatio) + startLerpRatio * whereFinal.y;
		vct.y -= 25;		
		theAction.AddAction(new ActionCardGoTo(mcb, vct, 600));
		theAction.AddAction(new ActionCardGoTo(mcb, whereFinal, 700));
		

		// The card is destroyed once it reaches the centre, so the moved card does not outlive the
		// sequence.
		theAction.AddAction(new ActionCardDestroy(mcb));
		
		return theAction;
	}
	
	public ActionSerie CreateActionBlurp(MthCardBase mcb)
	{
		ActionSerie theAction = new ActionSerie();
		
		ActionPlaySound thePlaySound = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_DragonEats");
		theAction.AddAction(thePlaySound);
		// Each of the eight zooms takes 0.1 s: wide, shrunk, tall, then normal, repeated twice,
		// all scaled by PrefMgr.m_CardZoomFactor.
		float zoomEllapsedTime = .1f;
		theAction.AddAction(new ActionCardZoom(mcb, new Vector2(1.22f, 1f) * PrefMgr.m_CardZoomFactor, zoomEllapsedTime));
		theAction.AddAction(new ActionCardZoom(mcb, new Vector2(0.9f, 0.9f) * PrefMgr.m_CardZoomFactor, zoomEllapsedTime));
		theAction.AddAction(new ActionCardZoom(mcb, new Vector2(1f, 1.22f) * PrefMgr.m_CardZoomFactor, zoomEllapsedTime));
		theAction.AddAction(new ActionCardZoom(mcb, new Vector2(1f, 1f) * PrefMgr.m_CardZoomFactor, zoomEllapsedTime));
		theAction.AddAction(new ActionCardZoom(mcb, new Vector2(1.22f, 1f) * PrefMgr.m_CardZoomFactor, zoomEllapsedTime));
		theAction.AddAction(new ActionCardZoom(mcb, new Vector2(0.9f, 0.9f) * PrefMgr.m_CardZoomFactor, zoomEllapsedTime));
		theAction.AddAction(new ActionCardZoom(mcb, new Vector2(1f, 1.22f) * PrefMgr.m_CardZoomFactor, zoomEllapsedTime));
		theAction.AddAction(new ActionCardZoom(mcb, new Vector2(1f, 1f) * PrefMgr.m_CardZoomFactor, zoomEllapsedTime));
		return theAction;
	}

	public ActionSerie CreateAnimGoToPosParabola(MthCardBase mcb, Vector2 _PosDst, float _Height, float _SpeedStart, float _SpeedEnd)
	{
		// Unlike the curved move to centre, this builder takes its start from m_WhereGlobal rather
		// than from GetGlobalPos.
		Vector2 wherePos = new Vector2();
		wherePos.x = mcb.m_WhereGlobal.x;
		wherePos.y = mcb.m_WhereGlobal.y;
		
		ActionSerie theAction = new ActionSerie();
		
		ActionPlaySound thePlaySound = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_CardsToBox");
		theAction.AddAction(thePlaySound);
		Vector2 vct;
		float startLerpRatio = 0.25f;
		vct.x = wherePos.x * (1.0f - startLerpRatio) + startLerpRatio * _PosDst.x;
		vct.y =  wherePos.y * (1.0f - startLerpRatio) + startLerpRatio * _PosDst.y;
		// The lifts are 5/8, 1 and 5/8 of _Height; with _Height 40 they come to 25, 40 and 25, the
		// same as the fixed curve.
		vct.y -= _Height * 5/8;		
		theAction.AddAction(new ActionCardGoTo(mcb, vct, _SpeedStart));
		startLerpRatio = 0.5f;
		vct.x = wherePos.x * (1.0f - startLerpRatio) + startLerpRatio * _PosDst.x;
		vct.y =  wherePos.y * (1.0f - startLerpRatio) + startLerpRatio * _PosDst.y;
		vct.y -= _Height;		
		// Segment speeds step linearly from start to end speed: with 400 and 600 they are 400,
		// about 467, about 533 and 600.
		theAction.AddAction(new ActionCardGoTo(mcb, vct, _SpeedEnd / 3f  + _SpeedStart*2/3));
		startLerpRatio = .75f;
		vct.x = wherePos.x * (1.0f - startLerpRatio) + startLerpRatio * _PosDst.x;
		vct.y =  wherePos.y * (1.0f - startLerpRatio) + startLerpRatio * _PosDst.y;
		vct.y -= _Height * 5/8;		
		theAction.AddAction(new ActionCardGoTo(mcb, vct, _SpeedEnd * 2/3 + _SpeedStart / 3f));
		theAction.AddAction(new ActionCardGoTo(mcb, _PosDst, _SpeedEnd ));
		return theAction;
	}
}
