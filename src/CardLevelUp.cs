/*
 * Queues skill level-up notices from the KBEngine "OnSkillLevelUp" event and shows them one at a
 * time as CardLevelUp entities. Whenever the queue holds entries, Update spawns at most one entity
 * every 1.5 seconds. Display pauses while a card package is being opened.
 */
using CALMENO;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;

public class CardLevelUp : MonoBehaviour
{
    bool isWaiting;
    int count;
    float m_LastTime;
    private EntityComponent entityComponent;
    private EventComponent eventComponent;
    private Queue<TSkillInfos> skills =new Queue<TSkillInfos>();
    void Start()
    {
        entityComponent = GameEntry.GetComponent<EntityComponent>();
        eventComponent = GameEntry.GetComponent<EventComponent>();
        // The entity group is created once and reused by later instances.
        if (!entityComponent.HasEntityGroup("CardLevelUp"))
        {
            entityComponent.AddEntityGroup("CardLevelUp", 0f, 0, 0f, 0);
        }
        KBEngine.Event.registerOut("OnSkillLevelUp", this, "SkillLevelUp");
        eventComponent.Subscribe(EventId.OpenCardPackageStage, HandleOpenCardPackageStage);
    }
    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
        eventComponent.Unsubscribe(EventId.OpenCardPackageStage, HandleOpenCardPackageStage);
    }
    void Update()
    {
        // The 1.5 s gap is measured from the last spawn, so three queued notices take at least 3 s
        // to show.
        if (!isWaiting && skills.Count > 0 && Time.time - m_LastTime > 1.5f)
        {
            entityComponent.ShowEntity<CardLevelUpLogic>(LocalEntityId.instence.GetNextLocalEntityId(), "Assets/Prefab/CardLevelUp.prefab", "CardLevelUp", skills.Dequeue());
            m_LastTime = Time.time;
        }
    }
    private void HandleOpenCardPackageStage(object sender, GameFramework.Event.GameEventArgs arg)
    {
        OpenCardPackageStage e = arg as OpenCardPackageStage;
        // Only the Start stage pauses display; any other stage resumes it.
        isWaiting = e.Stage == OpenCardPackageStageType.Start ? true : false;
    }
    /// <summary>
    /// Invoked by name through the KBEngine event registered in Start.
    /// </summary>
    public void SkillLevelUp(TSkillInfos info)
    {
        skills.Enqueue(info);
    }
}
