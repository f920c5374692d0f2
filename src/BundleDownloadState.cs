/// <summary>
/// Three states of a bundle download: still running, failed, or succeeded.
/// </summary>
public enum BundleDownloadState
{
	InProgress,
	Failure,
	Success
}
