// Stand-in for SimpleFileBrowser (a file dialog for Unity): the dialog keeps its callbacks, and the host
// answers it with a path or a cancel, as a user picking a file would.
namespace SimpleFileBrowser
{
    public class FileBrowser
    {
        public delegate void OnSuccess(string path);
        public delegate void OnCancel();

        static OnSuccess success;
        static OnCancel cancel;

        public static bool IsOpen { get; private set; }

        public static bool ShowLoadDialog(OnSuccess onSuccess, OnCancel onCancel)
        {
            success = onSuccess;
            cancel = onCancel;
            IsOpen = true;
            return true;
        }

        // the host's part: the user picks a file, or cancels
        public static void Pick(string path)
        {
            if (!IsOpen) return;
            IsOpen = false;
            success?.Invoke(path);
        }

        public static void Cancel()
        {
            if (!IsOpen) return;
            IsOpen = false;
            cancel?.Invoke();
        }
    }
}
