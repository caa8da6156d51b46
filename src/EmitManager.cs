/*
 * Shows floating text and symbol popups. Each Emit takes a pooled component and places it at a
 * world position. It raises the component by a distance over a duration, may pulse its scale and
 * fade it, then returns it to the pool. All popups share one container on the FairyGUI root, which
 * the singleton creates, loading the "UI/Emit" package, on first use. The three Emit overloads
 * differ only in what the component is asked to display.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using System.Collections.Generic;

public class EmitManager
{
    private GComponent view;
    /// <summary>
    /// Components waiting for reuse. They are pushed back only after being removed from the view,
    /// so a component is never in the pool and the view at once.
    /// </summary>
    private Stack<EmitComponent> pool;
    private static EmitManager instance;

    private EmitManager()
    {
        // The package is added only if not already registered, so it is not loaded twice when
        // something else has added it first.
        if (UIPackage.GetByName("Emit")==null) 
        {
			UIPackage.AddPackage("UI/Emit");
		}
        pool = new Stack<EmitComponent>();
        view = new GComponent();
        GRoot.inst.AddChild(view);
    }

    public static EmitManager Instance
    {
        get
        {
            // Built on first access, which is also when the shared container is attached to GRoot.
            if (instance==null)
            {
                instance = new EmitManager();
            }
            return instance;
        }
    }

    EmitComponent GetEmitComponet()
    {
        // Reuses the most recently returned component first; a new one is made only when the pool
        // is empty.
        if (pool.Count > 0)
        {
            return pool.Pop();
        }
        return new EmitComponent();
    }

    /// <summary>
    /// 飘字
    /// </summary>
    /// <param name="position">起始位置</param>
    /// <param name="content">文本内容</param>
    /// <param name="font">字体</param>
    /// <param name="scale">缩放</param>
    /// <param name="distance">漂浮距离</param>
    /// <param name="duration">持续时间(秒)</param>
    /// <param name="fadeProportion">执行渐变百分比</param>
    /// <param name="expand">是否会膨胀</param>
    /// <param name="fontSize">字体大小</param>
    public void Emit(Vector3 position, string content, FloatFont font, float scale, float distance, float duration, float fadeProportion, bool expand = false, int fontSize = 12)
    {
        EmitComponent ec = GetEmitComponet();
        ec.HandleText(content, font, fontSize);
        view.AddChild(ec);
        Transform tran = ec.displayObject.gameObject.transform;
        tran.position = position;
        tran.localScale = Vector3.one * scale;
        // With expand, the popup grows to twice its scale in 0.1 s, then shrinks back over 0.3 s,
        // running alongside the rise.
        if (expand)
        {
            tran.DOScale(scale*2f, .1f).OnComplete(() => {
                tran.DOScale(scale, .3f);
            });
        }

        // The end of the rise is the only point where a component leaves the view and goes back to
        // the pool, whether or not it faded.
        tran.DOMoveY(position.y + distance, duration).OnComplete(() =>
        {
            view.RemoveChild(ec);
            pool.Push(ec);
        });

        // Outside 0 to 1 no fade is started, and the popup keeps its current alpha until it is
        // pooled.
        if (fadeProportion<0 || fadeProportion>1)
            return;

        // The fade fills the last fadeProportion of the duration, so it ends together with the
        // rise. With duration 2 and fadeProportion 0.25 it waits 1.5 s and fades over 0.5 s.
        ec.TweenFade(0, duration * fadeProportion).SetDelay((1-fadeProportion)*duration);
    }

    /// <summary>
    /// 飘符号
    /// </summary>
    /// <param name="position">起始位置</param>
    /// <param name="symbol">符号</param>
    /// <param name="scale">缩放</param>
    /// <param name="distance">漂浮距离</param>
    /// <param name="duration">持续时间(秒)</param>
    /// <param name="fadeProportion">执行渐变百分比</param>
    /// <param name="expand">是否会膨胀</param>
    public void Emit(Vector3 position, Symbol symbol, float scale, float distance, float duration, float fadeProportion, bool expand = false)
    {
        EmitComponent ec = GetEmitComponet();
        ec.HandleSymbol(symbol);
        view.AddChild(ec);
        Transform tran = ec.displayObject.gameObject.transform;
        tran.position = position;
        tran.localScale = Vector3.one * scale;
        if (expand)
        {
            tran.DOScale(scale * 2f, .1f).OnComplete(() => {
                tran.DOScale(scale, .3f);
            });
        }

        tran.DOMoveY(position.y + distance, duration).OnComplete(() =>
        {
            view.RemoveChild(ec);
            pool.Push(ec);
        });

        if (fadeProportion < 0 || fadeProportion > 1)
            return;

        ec.TweenFade(0, duration * fadeProportion).SetDelay((1 - fadeProportion) * duration);
    }

    /// <summary>
    /// 飘字和符号
    /// </summary>
    /// <param name="position">起始位置</param>
    /// <param name="symbol">符号</param>
    /// <param name="content">文本内容</param>
    /// <param name="font">字体</param>
    /// <param name="scale">缩放</param>
    /// <param name="distance">漂浮距离</param>
    /// <param name="duration">持续时间(秒)</param>
    /// <param name="fadeProportion">执行渐变百分比</param>
    /// <param name="expand">是否会膨胀</param>
    /// <param name="fontSize">字体大小</param>
    public void Emit(Vector3 position, Symbol symbol, string content, FloatFont font, float scale, float distance, float duration, float fadeProportion, bool expand = false, int fontSize = 12)
    {
        EmitComponent ec = GetEmitComponet();
        // Placement, pulse, rise and fade timing match the text overload; only the displayed
        // content differs.
        ec.HandleSymbolAndText(symbol, content, font,fontSize);
        view.AddChild(ec);
        Transform tran = ec.displayObject.gameObject.transform;
        tran.position = position;
        tran.localScale = Vector3.one * scale;
        if (expand)
        {
            tran.DOScale(scale * 2f, .1f).OnComplete(() => {
                tran.DOScale(scale, .3f);
            });
        }

        tran.DOMoveY(position.y + distance, duration).OnComplete(() =>
        {
            view.RemoveChild(ec);
            pool.Push(ec);
        });

        if (fadeProportion < 0 || fadeProportion > 1)
            return;

        ec.TweenFade(0, duration * fadeProportion).SetDelay((1 - fadeProportion) * duration);
    }
}
