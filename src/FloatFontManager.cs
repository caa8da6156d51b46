/*
 * Queues damage numbers for one entity and shows them one at a time at its Blood point, so hits
 * that arrive together are spaced out instead of overlapping.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public struct FloatFontDamage
{
    public string damage;
    public FloatFont font;
    public FloatFontDamage(string damage, FloatFont font)
    {
        this.damage = damage;
        this.font = font;
    }
}
public class FloatFontManager  {



    private EntityController owner;
    private float lastTime;
    /// <summary>
    /// First in, first out: numbers appear in the order ReceiveDamage was called.
    /// </summary>
    private Queue<FloatFontDamage> damages;

    public FloatFontManager(EntityController controller)
    {
        this.owner = controller;
        damages = new Queue<FloatFontDamage>();

    }
    public void ReceiveDamage(string damage, FloatFont font)
    {
        this.damages.Enqueue(new FloatFontDamage(damage,font));
    }

	public void OnUpdate ()
    {
        if (damages.Count==0)
        {
            return;
        }
        
        // Shows at most one entry per call, and only when more than 0.2 s have passed since the
        // last one; five queued hits take about a second to drain.
        if (Time.time- lastTime>0.2f)
        {
            FloatFontDamage a=  damages.Dequeue();
            // The damage text must parse as an int or int.Parse throws. Zero shows the miss symbol
            // instead of a number.
            if (int.Parse(a.damage) == 0)
            {
                EmitManager.Instance.Emit(owner.Blood.position, Symbol.miss, 0.3f, 1f, 1f, 0.8f, false);
            }
            else {
           
                EmitManager.Instance.Emit(owner.Blood.position, a.damage, a.font, 1f, 1f, 1f, 0.5f, true, 12);
            }
       
            lastTime = Time.time;
        }

 
    }
}
