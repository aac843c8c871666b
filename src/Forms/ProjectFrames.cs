// ProjectManager.cs가 using 하는 namespace
namespace IVR_Editor.Forms.ProjectFrames
{
}
