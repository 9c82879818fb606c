/*
 * Lists up to 500 messages from the device's SMS inbox and lets the user copy the bodies of
 * checked rows to the clipboard, either from the copy menu item or after confirming a long press.
 * Reading the inbox waits for the READ_SMS permission: OnCreate loads at once when
 * PermissionManager.Start returns true, and otherwise the permission callback loads on grant or
 * shows a Snackbar. Permission results from the system are forwarded to the same
 * PermissionManager, and a placeholder text shows when nothing was loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

using SolleZa.Common;
using SolleZa.Droid.Activities.Adapters;
using SolleZa.Droid.Helpers;
using SolleZa.Droid.Managers;
using SolleZa.Droid.Models;

namespace SolleZa.Droid.Activities
{
    [Activity(Label = "SmsActivity", Theme = "@style/CustomActionBarTheme")]
    public class SmsActivity : AppCompatActivity
    {
        /// <summary>
        /// Shared with the adapter built on it; GetSms refills this list in place and then notifies
        /// the adapter.
        /// </summary>
        private List<SmsMsg> data = new List<SmsMsg>();
        private SmsMsgAdapter listAdapter;
        private ListView listView;
        private TextView placeholderTextView;
        private PermissionManager permissionManager;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            OverridePendingTransition(Resource.Animation.abc_grow_fade_in_from_bottom, Resource.Animation.fade_in);

            new SolleZa.Droid.Managers.GAManager(this).SendScreen(Global.ScreenName_SmsManager);

            SetContentView(Resource.Layout.SmsMsgsView);

            InitView();

            if (GetPermissions())
                GetSms();
        }

        public override void Finish()
        {
            base.Finish();

            OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.slide_down);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.sms_menu, menu);

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.copy)
            {
                CopySmsToClipboard();

                return true;
            }
            else
                return base.OnOptionsItemSelected(item);
        }

        private void CopySmsToClipboard()
        {
            StringBuilder strBuilder = new StringBuilder();
            // Rows are walked by position and kept when their checked state is true; with rows 0
            // and 2 checked the clipboard gets the body of row 0, a newline, the body of row 2 and
            // a newline. With none checked an empty string is copied and the toast still shows.
            var checkedItemPositions = listView.CheckedItemPositions;
            for (int i = 0; i < listView.Count; i++)
            {
                if (checkedItemPositions.Get(i) == true)
                {
                    SmsMsg sms = listAdapter[i];

                    strBuilder.Append(sms.Body);
                    strBuilder.Append("\n");
                }
            }
            ClipboardHelper.SetText(strBuilder.ToString());

            Toast.MakeText(this, Resourses.AppResources.CompleteCopy, ToastLength.Short).Show();
        }

        private void InitView()
        {
            Title = Resourses.AppResources.ManageSms;

            listView = FindViewById<ListView>(Resource.Id.listView);

            listAdapter = new SmsMsgAdapter(this, data);
            listView.Adapter = listAdapter;
            // A long press on any row asks for confirmation and then copies all checked rows, not
            // only the one pressed.
            listView.ItemLongClick += async (s, e) =>
            {
                var confirm = await UIHelper.ShowConfirm(this, null, Resourses.AppResources.Popup_SmsCopyTitle);
                if (confirm)
                {
                    CopySmsToClipboard();
                }
            };

            placeholderTextView = FindViewById<TextView>(Resource.Id.placeholderTextView);
        }

        private bool GetPermissions()
        {
            permissionManager = new PermissionManager(this);
            // Start's return value decides whether OnCreate loads the inbox directly; the callback
            // handles the outcome of the request.
            return permissionManager.Start(Android.Manifest.Permission.ReadSms, (permissionResult) =>
            {
                if (permissionResult.GrantResult == Android.Content.PM.Permission.Granted)
                {
                    GetSms();
                }
                else if (permissionResult.GrantResult == Android.Content.PM.Permission.Denied)
                {
                    Snackbar.Make(UIHelper.RootView(this), Resourses.AppResources.Android_SmsPermissionDenied, Snackbar.LengthLong).Show();
                }
                else
                {
                    // Any result other than granted or denied shows an indefinite Snackbar whose
                    // OK action asks again; the callback of that second request shows a dialog and
                    // then finishes the activity.
                    Snackbar.Make(UIHelper.RootView(this), Resourses.AppResources.Android_SmsPermissionRequired, Snackbar.LengthIndefinite)
                    .SetAction(Resourses.AppResources.OK, (v) =>
                               {
                                   permissionManager.RequestPermissions(new[] { Android.Manifest.Permission.ReadSms }, async (permissionResult_) =>
                                   {
                                       await UIHelper.ShowConfirm(this, "NEED PERMISSION", "Finish activity!!");

                                       Finish();
                                   });
                               })
                    .Show();
                }
            });
        }

        private void GetSms()
        {
            // Clearing first lets repeated calls, from OnCreate and from the permission callback,
            // replace the list rather than append to it.
            data.Clear();

            Android.Net.Uri message = Android.Net.Uri.Parse("content://sms/inbox");

            // All columns of the inbox are requested; each row's fields are picked by column name
            // in the loop below.
            ICursor cursor = ContentResolver.Query(message, null, null, null, null);

            if (cursor.MoveToFirst())
            {
                try
                {
                    int i = 0;

                    do
                    {
                        SmsMsg smsMsg = new SmsMsg();

                        String msgData = "";
                        for (int idx = 0; idx < cursor.ColumnCount; idx++)
                        {
                            msgData += " " + cursor.GetColumnName(idx) + ":" + cursor.GetString(idx) + "\n";

                            switch (cursor.GetColumnName(idx))
                            {
                                case "address":
                                    smsMsg.Address = cursor.GetString(idx);
                                    break;

                                case "date":
                                    // The date column is a Java timestamp string, parsed to long
                                    // and converted by DateTimeHelper.
                                    var timestampJava = long.Parse(cursor.GetString(idx));
                                    smsMsg.Date = DateTimeHelper.JavaTimeStampToDateTime(timestampJava);
                                    break;

                                case "body":
                                    smsMsg.Body = cursor.GetString(idx);
                                    break;

                                case "error_code":
                                    smsMsg.ErrorCode = int.Parse(cursor.GetString(idx));
                                    break;
                            }
                        }

                        data.Add(smsMsg);
                        // The count is checked after a row is added, so at most 500 rows are
                        // loaded.
                        i++;
                    } while (i < 500 && cursor.MoveToNext());
                }
                catch (Exception)
                {
                }
            }
            // Reached after the loop or after an exception from it; rows added before an exception
            // stay in the list and are shown.
            cursor.Close();

            listAdapter.NotifyDataSetChanged();

            // The placeholder is visible only when no message was loaded.
            placeholderTextView.SetVisible(listAdapter.Count <= 0);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
            // Forwarded so the PermissionManager created in GetPermissions can run its pending
            // callback.
            permissionManager.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
