/*
 * Two window objectives: show_tip is 0 and process_key_binding_status is 1.
 */
namespace IxvaVo
{
    public enum Game_Pop_Window_Objective
    {
        show_tip,
        process_key_binding_status
    }
}
