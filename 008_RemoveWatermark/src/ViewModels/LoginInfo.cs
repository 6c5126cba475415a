/*
 * Holds the signed-in user's profile for binding and mirrors login and membership state into the
 * shared Config.Instance. PackDay is the source of both IsVip and ETime, so its setter raises
 * their change notifications by hand.
 */
using System;
using ReactiveUI;
using RemoveWatermark.Util;

namespace RemoveWatermark.ViewModels
{
    public class LoginInfo: ReactiveObject
    {    /// <summary>
         /// 昵称
         /// </summary>
        private string  nickname;
        /// <summary>
        /// 用户头像
        /// </summary>
        private string  userPhoto;
        /// <summary>
        /// 会员天数
        /// </summary>
        private int packDay;

        /// <summary>
        /// 是否登录
        /// </summary>
        private bool isLogin;



        /// <summary>
        /// 昵称
        /// </summary>
        public string Nickname
        {
            get { return nickname; }
            set { this.RaiseAndSetIfChanged(ref nickname, value); }
        }

        /// <summary>
        /// 用户头像
        /// </summary>
        public string UserPhoto
        {
            get { return userPhoto; }
            set { this.RaiseAndSetIfChanged(ref userPhoto, value); }
        }


        /// <summary>
        /// 会员天数
        /// </summary>
        public int PackDay
        {
            get => packDay;
            set
            {
                // Unlike the other setters, this one assigns and notifies on every call, even with
                // an unchanged value, and rewrites Config.Instance.IsVip each time.
                packDay = value;
                this.RaisePropertyChanged("PackDay");
                this.RaisePropertyChanged("IsVip");
                this.RaisePropertyChanged("ETime");
                Config.Instance.IsVip = PackDay > 0;
            }
        }

        /// <summary>
        /// 会员到期时间
        /// </summary>
        public string ETime
        {
            get
            {
                // Zero days means no membership; a negative count passes this check and gives a
                // date in the past.
                if (PackDay==0)
                {
                    return "暂未开通";
                }
              
                try
                {
                    // Counts from today, not from a stored start date: PackDay 30 gives today plus
                    // 30 days in the current culture's short date format. A result beyond the
                    // DateTime range makes AddDays throw, and the catch falls back to the same
                    // text as zero.
                    var dd=DateTime.Today;
                    dd = dd.AddDays(PackDay);
                    return dd.ToShortDateString();
                }
                catch
                {
                    return "暂未开通";
                }
                
            }
        }


        /// <summary>
        /// 是否登录
        /// </summary>
        public bool IsLogin
        {
            get { return isLogin; }
            set { this.RaiseAndSetIfChanged(ref isLogin,value);
                Config.Instance.IsLogin = value;

            }
        }


        public bool IsVip
        {
            get { return PackDay >0; }
        }
    }
}
