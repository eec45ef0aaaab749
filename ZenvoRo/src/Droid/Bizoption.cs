/*
 * Lists the customer's live projects so one can be picked, then opens the next screen for the
 * picked project. A "GetStarted" intent extra switches between two modes. In first-time mode there
 * is no back arrow, no highlighted row, and back closes the task. Otherwise the arrow is shown,
 * and the authorized projects are refreshed in the background before the list is rebuilt. A tap
 * stores the selection and awaits the status, tile and social-settings fetches in order. It then
 * syncs the device token and routes to the home screen or SocialList.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using Android.Views;
using System;
using ZenvoRo.Shared;
using ZenvoRo.Droid.Utilities;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;

namespace ZenvoRo.Droid
{    
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Bizoption : MOActivity
    {
        /// <summary>
        /// Row positions index straight into this list, and the same index goes to
        /// SetSelectedProject. The adapter must therefore always be built from this exact list,
        /// which is replaced whenever it is reloaded.
        /// </summary>
        List<Project> m_LiveProjects;
        /// <summary>
        /// Read once from the intent. It decides back-arrow visibility, whether the franchise
        /// refresh runs, whether the adapter highlights a row, and whether back finishes the whole
        /// affinity.
        /// </summary>
        bool GET_STARTED_FLAG;
        ListView Biz_ListView;
        Intent intent;
        ImageView Backbutton;
        TextView headingtext,headingname;
        AdapterBussinessList BizListAdapter;
        /// <summary>
        /// Static, so it outlives this activity instance. A later non-first-time visit can scroll
        /// back to the row tapped last. It is 0 until something is tapped.
        /// </summary>
        public static int SELECTED_POSITION;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.BussinessSelection;
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.BusinessSelection);

            Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);

            Biz_ListView = FindViewById<ListView>(Resource.Id.biz_listView);
            Backbutton = FindViewById<ImageView>(Resource.Id.backArrow);

            // A missing extra leaves the flag false, the normal return-visit mode.
            if (Intent != null)
            {
                GET_STARTED_FLAG = Intent.GetBooleanExtra("GetStarted", false);
            }

            if (GET_STARTED_FLAG)
            {
                SetBiZSelectionPageLoaded(true);
            }

            headingtext = FindViewById<TextView>(Resource.Id.headingtext);
            headingtext.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);
            headingname = FindViewById<TextView>(Resource.Id.headingname);
            headingname.SetTypeface(AppFont.GetTitle(this), TypefaceStyle.Normal);

            // An empty name gives the plain greeting. UpdateLanguage may later replace either text
            // with the localized one.
            if (string.IsNullOrEmpty(Customer.LoggedInCustomer.Name))
            {
                headingname.Text = "Welcome!";
            }
            else
            {
                headingname.Text = String.Format("Welcome {0}!", Customer.LoggedInCustomer.Name); ;
            }


            // UpdateCurrentFranchise is async void and returns at its first await. The adapter
            // below is therefore first built from the cached live sites, then rebuilt when the
            // refresh succeeds.
            if (!GET_STARTED_FLAG)
            {
                Backbutton.Visibility = ViewStates.Visible;
                UpdateCurrentFranchise();

            }
            else
            {
                Backbutton.Visibility = ViewStates.Gone;
            }

            m_LiveProjects = Customer.GetLiveSite();
            Biz_ListView.Adapter = new AdapterBussinessList(this, m_LiveProjects, GET_STARTED_FLAG);

            // The three fetches are awaited one after another, and the loader stays up until the
            // routing decision is made.
            Biz_ListView.ItemClick += async (sender, e) =>
            {
                SetBiZSelectionPageLoaded(false);
                DisplayLoader("");
                Biz_ListView.Selected = false;
                // Stored for UpdateCurrentFranchise, which scrolls here after rebuilding the list.
                SELECTED_POSITION = e.Position;//Required for smooth scrolling in update listitem 
                // Identify this if content of each project is what user clicked

                Project selectedProject = m_LiveProjects[e.Position];
                // Index-based, so it relies on m_LiveProjects matching the adapter shown at click
                // time.
                Customer.LoggedInCustomer.SetSelectedProject(e.Position);

                bool isProjectStatusUpdated = await Project.UpdateProjectStatus();
                string tilesJson = await TileList.GetTileDetail();
                List<SocialSettingsIdList> socialSettingsList = await SocialConnect.GetSocialNetworkSettings();

                // A null result skips saving the count and is treated like an empty list when
                // routing below.
                if (socialSettingsList != null)
                {
                    Utility.SaveSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT, socialSettingsList.Count);
                }

                // The tile JSON is kept only when the status update reported success; otherwise
                // the previously saved copy stays.
                if (isProjectStatusUpdated)
                {
                    Utility.SaveUserDetails(this, AppConstant.KEY_DYNAMIC_TILES_COPY, tilesJson);
                }
                // Update any existing Device campaign tokens to have the customer ID
                string DEVICE_TOKEN = Utility.GetDeviceToken(Android.App.Application.Context, AppConstant.DEVICETOKEN_KEY);
                DeviceInfo.SyncDeviceToken(DEVICE_TOKEN);
                SetWebviewLoaded(false);
                UpdateUserInfo();
                HideLoader();

                // Routing: with 3 social settings, the user goes home. With null or 0 settings, a
                // selected project whose StageID equals ePublished opens SocialList, and any other
                // stage goes home.
                if (socialSettingsList != null && socialSettingsList.Count > 0)
                {
                    // Active project
                    intent = VersionProvider.GetHomeIntent(this);
                }

                // Social connect page - project under product development
                else
                {
                    // Under product development
                    if (selectedProject.StageID == (int)MOApiUrls.ePLItemValue.ePublished)
                    {
                        intent = new Intent(this, typeof(SocialList));
                    }

                    // Live
                    else
                    {
                        intent = VersionProvider.GetHomeIntent(this);
                    }
                }

                // Finishing makes the picker leave the back stack, and the transition is set right
                // after the switch.
                StartActivity(intent);
                Finish();
                OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_out_right);
            };


            Backbutton.Click += (a, e) =>
            {
                OnBackPressed();
            };
        }

        /// <summary>
        /// lang.welcome is used as a format string with the customer name at {0}. An empty
        /// select_your_business leaves the heading as it is.
        /// </summary>
        protected override void UpdateLanguage(LocalizationData lang)
        {
            if (!string.IsNullOrEmpty(lang.select_your_business))
            {
                headingtext.Text = lang.select_your_business;
            }

            if (!string.IsNullOrEmpty(lang.welcome))
            {
                headingname.Text = String.Format(lang.welcome, Customer.LoggedInCustomer.Name);
            }
            else
            {
                headingname.Text = String.Format("Welcome {0}!", Customer.LoggedInCustomer.Name); ;
            }
        }

       /// <summary>
       /// Runs only outside first-time mode. The list is rebuilt only when both the
       /// authorized-project update and the status update succeed. UpdateInfoToKeyChain and
       /// HideLoader run either way.
       /// </summary>
       async void UpdateCurrentFranchise()
        {
            DisplayLoader("");
            bool isUpdatedAuthProject = await Customer.UpdateAuthorizedProject();

            if (isUpdatedAuthProject)
            {
                bool Isupdate = await Project.UpdateProjectStatus();

                if (Isupdate)
                {
                    m_LiveProjects = Customer.GetLiveSite();
                    Biz_ListView.Adapter = new AdapterBussinessList(this, m_LiveProjects, GET_STARTED_FLAG);

                    // Posted so the scroll runs after the ListView has taken the new adapter,
                    // rather than against the old rows.
                    Biz_ListView.Post(new Java.Lang.Runnable(() => { Biz_ListView.SmoothScrollToPosition(SELECTED_POSITION); }));
                }
            }
            UpdateInfoToKeyChain();
            HideLoader();
        }

        public override void OnBackPressed()
        {
            // FinishAffinity also closes the activities below this one in the task, so back leaves
            // the app from the first-time picker. base.OnBackPressed still runs afterwards.
            if (GET_STARTED_FLAG)
            {
                FinishAffinity();
            }
		base.OnBackPressed();
        }
    }


    /// <summary>
    /// Binds projects to rows one-to-one. The item id is simply the position.
    /// </summary>
    public class AdapterBussinessList : BaseAdapter<Project>
    {
        List<Project> m_Projects;
        private Project mSelectedProject;
        bool GET_STARTED_FLAG;

        Activity context;

        public AdapterBussinessList(Activity context, List<Project> projects, bool GET_STARTED_FLAG) : base()
        {
            this.context = context;
            this.GET_STARTED_FLAG = GET_STARTED_FLAG;
            m_Projects = projects;
            // The selected project is captured once, when the adapter is created. Bizoption builds
            // a fresh adapter on every reload, so the highlight follows the latest selection.
            setSelectedProject();

        }

        public void setSelectedProject()
        {
            mSelectedProject = Customer.LoggedInCustomer.SelectedProject;
        }


        public override long GetItemId(int position)
        {
            return position;
        }

        public override Project this[int position]
        {
            get { return m_Projects[position]; }
        }

        public override int Count
        {
            get { return m_Projects.Count; }
        }
        
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available

            // Inflated without a parent. A recycled view keeps whatever the previous project set
            // on it, which is why the background and colour filter are reset below.
            if (view == null) // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.Bizoptionlist, null);

            RelativeLayout relativeLayout=view.FindViewById<RelativeLayout>(Resource.Id.headingnamelayout);
            TextView txtName = view.FindViewById<TextView>(Resource.Id.project_title);
            txtName.SetTypeface(AppFont.GetText(context), TypefaceStyle.Bold);
            TextView txtType = view.FindViewById<TextView>(Resource.Id.project_plan);
            txtType.SetTypeface(AppFont.GetText(context), TypefaceStyle.Normal);
            TextView live_icon = view.FindViewById<TextView>(Resource.Id.live_icon)  ;
            TextView GrayView = view.FindViewById<TextView>(Resource.Id.gray);

            Project item = m_Projects[position];

            if (item != null)
            {
                // No highlight on the first picker, where nothing has been chosen yet. A recycled
                // row loses the highlight and the live colour of the project it showed before.
                GrayView.SetBackgroundDrawable(null);
                // No highlight in first-time mode. Otherwise a row is highlighted only when its
                // ProjectID matches the stored selection's ProjectID.
                if (mSelectedProject != null && !GET_STARTED_FLAG)
                {
                    if (mSelectedProject.ProjectID == item.ProjectID)
                    {
                        // BottomTop puts white at the bottom and fades to the app colour HexColor1
                        // at the top.
                        GradientDrawable gradientDrawable = new GradientDrawable(GradientDrawable.Orientation.BottomTop, new[] { (int)Color.White, (int)Color.ParseColor(AppDetail.Instance.HexColor1) });
                        gradientDrawable.SetCornerRadius(0f);
                        GrayView.SetBackgroundDrawable(gradientDrawable);
                    }	
			
                }

                txtName.Text = item.GetProjectName();
                // A null plan type shows as empty text instead of keeping a recycled row's value.
                txtType.Text = item.PlanType() ?? "";

                // Only IsPublish == 1 gets the fixed tint. Any other value clears the filter, so a
                // recycled row does not keep a live look.
                if (item.IsPublish == 1)
                {
                    live_icon.Background.SetColorFilter(Color.ParseColor("#17cd7c"), PorterDuff.Mode.SrcOver);
                }
                else
                {
                    live_icon.Background.ClearColorFilter();
                }
            }

            return view;
        }
    }
}
