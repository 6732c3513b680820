using UnityEngine;

public class MthCardGroupDeck : MthCardGroupBase
{
    public MthCardGroupDeck ()
    {
    }

    // Draw a card of the group
    public override void DrawCard (Vector2 _where, Vector2 _zoom)
    {
        
    }

    // Draw the equation (for result purpose)
    public override void DrawEqt (Vector2 _Where, SpriteFont _Font, Color _Col, float _Depth)
    {
        
    }
}
