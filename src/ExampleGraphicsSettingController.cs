using UnityEngine;
using static TelviRio.Settings;

public class ExampleGraphicsSettingController : MonoBehaviour
{

    public Transform resolutionButtons;
    public Transform qualityButtons;
    public Transform fpsButtons;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// The loop reads Resoulution.resolutionOptions after InitializeByHeight, and RefreshUI reads
    /// Quality and FrameRate after their Initialize calls.
    /// </summary>
    private void Init(){
        //Resolution 4k, Upto 2160p, 1440p, 1080p, 720p etc.
        Resoulution.InitializeByHeight();

        //Set and Detect than Change the active buttons according to quaitially setting
            foreach(Transform child in resolutionButtons){

                // Every child must carry ExampleSettingButton, or this returns null.
                ExampleSettingButton button =   child.GetComponent<ExampleSettingButton>();
                // A button stays hidden unless its intValue equals some option's resolutionValue,
                // so heights with no option never appear.
                button.gameObject.SetActive(false);

                //Create A Loop of The Resolution Data
                foreach(Resoulution.ResolutionOption option in Resoulution.resolutionOptions ){

                    if(button.intValue == option.resolutionValue){
                        button.gameObject.SetActive(true);
                        button.SetButtonText(option.ID);
                    }
                }
            }
       
        //Initialize Grapihcs
        Quality.Initialize();
        FrameRate.Initialize();

        //Activate selected Options on each section
        RefreshUI();
    }

    /// <summary>
    /// Each group is cleared, then every button whose intValue equals the current value is
    /// highlighted. With no match, none is highlighted.
    /// </summary>
    public void RefreshUI(){

        //Detect and activate applicable settings
        //EXP: Change the active button color on the graphics setting page wright away, When One of Them Is Selected
        
            //Detect The Resolution
            foreach(Transform child in resolutionButtons){
                ExampleSettingButton button =   child.GetComponent<ExampleSettingButton>();

                button.Selected(false);

                // intValue is a float compared exactly, so it must hold a whole number such as
                // 1080.
                if (button.intValue == Resoulution.currentScreenHeight){
                        button.Selected(true);
                }
            }

            foreach(Transform child in qualityButtons){
                ExampleSettingButton button =   child.GetComponent<ExampleSettingButton>();

                button.Selected(false);

                if (button.intValue == Quality.GetLevel()){
                    button.Selected(true);
                }
            }

            //Detect The FrameRate
            foreach(Transform child in fpsButtons){
                ExampleSettingButton button =   child.GetComponent<ExampleSettingButton>();

                button.Selected(false);

                if (button.intValue == FrameRate.currenFrameRate){
                    button.Selected(true);
                }
            }
    }
    
    
    /// <summary>
    /// resolution is a screen height such as 1080, saved right after the resize.
    /// </summary>
    public void ButtonResolution(int resolution){
        
        //Change Resoulution By Height
        Resoulution.ResizeByHeight(resolution);
        Resoulution.SaveResolutionData();

        RefreshUI();
        

    }


        public void ButtonQuality(int index){

            Quality.SetLevel(index);
            RefreshUI();

        }

        public void ButtonFrameRate(int targetFrameRate){

            FrameRate.TargetFPS(targetFrameRate);
            RefreshUI();
        }

    }
