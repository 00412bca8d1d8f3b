namespace IxvaVo
{
    /// <summary>
    /// Receives data for an entity
    /// </summary> 
    public interface HealthListener_Interface
    {
        /// <summary>
        /// Implementations receive the entity whose data changed.
        /// </summary>
        void ReceiveDataFor(Entity entityScript);
    }
}
