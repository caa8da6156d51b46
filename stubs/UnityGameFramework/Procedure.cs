// Stand-in for GameFramework's procedures: ProcedureBase, IProcedureManager and UnityGameFramework's ProcedureComponent.
using System;
using GameFramework.Fsm;
using GameFramework.Procedure;

namespace GameFramework.Procedure
{
    public interface IProcedureManager
    {
    }

    public abstract class ProcedureBase : FsmState<IProcedureManager>
    {
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class ProcedureComponent : GameFrameworkComponent, IProcedureManager
    {
        private string[] m_AvailableProcedureTypeNames;
        private string m_EntranceProcedureTypeName;
        private IFsm<IProcedureManager> m_ProcedureFsm;

        public ProcedureBase CurrentProcedure => (ProcedureBase)m_ProcedureFsm?.CurrentState;

        public void SetProcedures(string[] availableProcedureTypeNames, string entranceProcedureTypeName)
        {
            m_AvailableProcedureTypeNames = availableProcedureTypeNames;
            m_EntranceProcedureTypeName = entranceProcedureTypeName;
        }

        private void Start()
        {
            // Type.GetType finds only types in this assembly or mscorlib unless names are
            // assembly-qualified, whereas UnityGameFramework searches all loaded assemblies.
            ProcedureBase[] procedures = Array.ConvertAll(m_AvailableProcedureTypeNames, name => (ProcedureBase)Activator.CreateInstance(Type.GetType(name)));
            m_ProcedureFsm = GameEntry.GetComponent<FsmComponent>().CreateFsm<IProcedureManager>(this, procedures);
            ((Fsm<IProcedureManager>)m_ProcedureFsm).Start(Type.GetType(m_EntranceProcedureTypeName));
        }
    }
}
