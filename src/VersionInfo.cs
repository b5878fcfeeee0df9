/*
 * Shows the app version and the Inspector-set Android version code on a label.
 */
using UnityEngine;

public class VersionInfo : MonoBehaviour
{
    [SerializeField] private UILabel versionLabel;
    [SerializeField] private int androidVersionCode;
    [SerializeField] private bool isFree;
    
	private void Start () {
        
        string version    = Application.version;
        string identifier = Application.identifier;
        
        string bundleIdRVcom = "com.dravitix.onthehero";
        
        // Any build whose identifier differs from the listed one gets a trailing mark: version 1.2
        // with code 15 shows as Ver 1.2 (15)!
        string postFix = "!";
        
        if( bundleIdRVcom.Equals( identifier ) )
        {
            postFix = string.Empty;
        }
        
        versionLabel.text = string.Format( "Ver {0} ({1}){2}", version, androidVersionCode, postFix );
    }
}
