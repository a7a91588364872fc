// Stand-in for the paging scroll widget: Content moves one page width (this RectTransform's width) per page.
// A swipe is the engine's pointer messages (OnPointerDown, OnDrag, OnPointerUp with positions); a release or
// SwitchToPage glides to the page over SWITCH_TIME (unscaled), raising OnChangePageInProcess whenever the
// nearest page changes and OnChangePage (with the sfx) when it settles on a new page.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageScroll : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Serializable]
    public class PageEvent : UnityEvent<PageScroll>
    {
    }

    const float SWITCH_TIME = 0.25f;

    public Transform Content;
    public int PageCount;
    public int StartedPage = 1;
    public CanvasScaler CanvasScaler;
    public string SwitchedPageSfx;
    public UnityEvent OnChangePageInProcess = new UnityEvent();
    public PageEvent OnChangePage = new PageEvent();

    float _pos, _from, _dragX, _speed;
    int _settled, _target;
    bool _moving, _dragging;

    public int ProcessPage { get; private set; }

    float PageWidth { get { return transform is RectTransform rt && rt.rect.width > 0 ? rt.rect.width : 1; } }

    int Clamp(int page) { return Math.Max(0, Math.Min(page, PageCount - 1)); }

    public void Rebuild()
    {
        _moving = _dragging = false;
        _settled = ProcessPage = Clamp(StartedPage - 1);
        Place(ProcessPage);
    }

    public void SwitchToPage(int page)
    {
        _target = Clamp(page);
        _speed = Math.Max(1, Math.Abs(_target - _pos)) / SWITCH_TIME;
        _moving = true;
    }

    void Place(float pos)
    {
        _pos = Math.Max(0, Math.Min(pos, Math.Max(0, PageCount - 1)));
        if (Content != null)
        {
            var p = Content.localPosition;
            Content.localPosition = new Vector3(-_pos * PageWidth, p.y, p.z);
        }
        int page = Clamp((int)MathF.Floor(_pos + 0.5f));
        if (page != ProcessPage)
        {
            ProcessPage = page;
            OnChangePageInProcess.Invoke();
        }
    }

    void Update()
    {
        if (!_moving) return;
        float step = _speed * Time.unscaledDeltaTime;
        if (Math.Abs(_target - _pos) > step)
        {
            Place(_pos + Math.Sign(_target - _pos) * step);
            return;
        }
        Place(_target);
        _moving = false;
        if (ProcessPage == _settled) return;
        _settled = ProcessPage;
        if (!string.IsNullOrEmpty(SwitchedPageSfx)) SoundManager.Instance.PlaySfx(SwitchedPageSfx);
        OnChangePage.Invoke(this);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _moving = false;
        _dragging = true;
        _dragX = eventData.position.x;
        _from = _pos;
    }

    void OnDrag(PointerEventData eventData)
    {
        if (_dragging) Place(_from - (eventData.position.x - _dragX) / PageWidth);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnDrag(eventData);
        _dragging = false;
        SwitchToPage(ProcessPage);
    }
}
