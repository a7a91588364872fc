/*
 * Draws a row of dots that hop one after another as a busy indicator. Awake prepares one dot
 * sprite shared by all instances, Start builds the dots as child sprites with looping tweens, and
 * OnDestroy stops the tweens and destroys the dots. Color, SortingOrder and LayerId work before or
 * after Start, since stored values are used when dots are built and pushed to existing ones.
 */
using UnityEngine;
using Hive;
using Tween;

public class UIWaitingIndicator : MonoBehaviourWrapper
{
  static Sprite _dotSprite = null;

  public int DotsCount = 3;
  SpriteRenderer[] _dots;
  
  public Color _color = Color.white;
  int _sortingOrder;

  public static UIWaitingIndicator Create(GameObject owner)
  {
    if (owner == null)
      owner = new GameObject("WaitingIndicator");    

    return owner.AddComponent<UIWaitingIndicator>();
  }

  protected void Awake()
  {
    if (_dotSprite == null)
    {
      _dotSprite = Resources.Load<Sprite>("Textures/Dot");
      // The loaded sprite is re-created with a centered pivot at one pixel per world unit, and the
      // result is kept for every later instance.
      _dotSprite = Sprite.Create(_dotSprite.texture, _dotSprite.textureRect, new Vector2(0.5f, 0.5f), 1f, 0, SpriteMeshType.FullRect);      
    }
  }

  protected void Start()
  {
    if (DotsCount <= 0)
      DotsCount = 3;

    _dots = new SpriteRenderer[DotsCount];

    float stepX = 22;    
    float offsetY = 15;
    float time = 1.0f;
    float passedTime = 0.1f;
    // Centers the row on the indicator: with 3 dots and a step of 22 the dots sit at x -22, 0 and
    // 22.
    Vector3 localPosition = new Vector3(-stepX * (DotsCount - 1) / 2, 0, 0);
    
    for (int i = 0; i < _dots.Length; ++i)
    {           
      var dot = new GameObject("dot").AddComponent<SpriteRenderer>();

      dot.sprite = _dotSprite;
      dot.color = _color;
      dot.sortingOrder = _sortingOrder;
      dot.gameObject.layer = gameObject.layer;

      dot.transform.parent = transform;
      dot.transform.localScale = Vector3.one;
      dot.transform.localPosition = localPosition;
      _dots[i] = dot;

      localPosition.x += stepX;

      // Each cycle lasts passedTime + 0.3 + 0.5 + (1.0 - passedTime) = 1.8 s for every dot, so the
      // dots share one period while passedTime (0.1, 0.2, 0.3 for three dots) staggers their hops
      // by 0.1 s.
      _dots[i].RunTween(                
                new RepeatForever(
                  new Sequence(
                    new Delay(passedTime),
                    new EaseBackOut(new PositionBy(0, offsetY, 0, 0.3f, Space.Self)),
                    new EaseBounceOut(new PositionBy(0, -offsetY, 0, 0.5f, Space.Self)),                  
                    new Delay(time - passedTime)
                    )
                )
          );
            
      passedTime += 0.1f;
    }
  }

  void OnDestroy()
  {
    if (_dots != null)
    {
      for (int i = 0; i < _dots.Length; ++i)
      {
        _dots[i].StopAllTweens();
        Ext.SafeDestroy(_dots[i].gameObject);
      }
    }
  }

  public Color Color { get { return _color; } set { _color = value; if (_dots == null) return; for (int i = 0; i < _dots.Length; ++i) { _dots[i].color = _color; } } }
  public int SortingOrder { get {return _sortingOrder; } set { _sortingOrder = value; if (_dots == null) return; for (int i = 0; i < _dots.Length; ++i) { _dots[i].sortingOrder = _sortingOrder; } } }
  public int LayerId { get { return gameObject.layer; } set { gameObject.layer = value; if (_dots == null) return; for (int i = 0; i < _dots.Length; ++i) { _dots[i].gameObject.layer = value; } } }
}
