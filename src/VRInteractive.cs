/*
 * Over and Out raise OnOver and OnOut for subscribed listeners, and do nothing when none are
 * subscribed.
 */
using System;
using UnityEngine;

public class VRInteractive : MonoBehaviour
{
    // 상호작용 이벤트 핸들러
    public event Action OnOver;
    public event Action OnOut;

    // 이벤트 메소드
    public void Over()
    {
        if(OnOver != null)
            OnOver();
    }

    public void Out()
    {
        if(OnOut != null)
            OnOut();
    }
}
