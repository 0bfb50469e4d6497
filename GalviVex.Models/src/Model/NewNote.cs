/*
 * Plain data holder for a news item together with the posting user's id, name and avatar URL. Its
 * properties are simple get/set pairs with no validation and no change tracking, unlike Bulletin.
 */
using System;
namespace GalviVex.Models.Model
{
    public class NewNote
    {
        public NewNote()
        {
            // Only the news fields are initialised: the id and type start at 0 and the text fields
            // at empty strings. UserName and AvatarUrl stay null, UserId stays 0 and NewsCreated
            // stays DateTime.MinValue.
            this._newsid = 0;
            this._newstitle = string.Empty;
            this._newstype = 0;
            this._newssource = string.Empty;
            this._newscontent = string.Empty;
            this._gettitle = string.Empty;
            this._geturl = string.Empty;
        }
        #region Public Properties
        /// <summary>
        /// UserId here is an int, whereas the User.UserId assigned elsewhere in these files is a
        /// Guid.
        /// </summary>
        private int _userid;
        public int UserId
        {
            get { return _userid; }
            set { _userid = value; }
        }
        private string _username;
        public string UserName
        {
            get { return _username; }
            set { _username = value; }
        }
        private string _avatarurl;
        public string AvatarUrl
        {
            get { return _avatarurl; }
            set { _avatarurl = value; }
        }
        private int _newsid;
        public int NewsId
        {
            get { return _newsid; }
            set { _newsid = value; }
        }
        private string _newstitle;
        public string NewsTitle
        {
            get { return _newstitle; }
            set { _newstitle = value; }
        }
        private int _newstype;
        public int NewsType
        {
            get { return _newstype; }
            set { _newstype = value; }
        }
        private string _newssource;
        public string NewsSource
        {
            get { return _newssource; }
            set { _newssource = value; }
        }
        private string _newscontent;
        public string NewsContent
        {
            get { return _newscontent; }
            set { _newscontent = value; }
        }
        private string _gettitle;
        public string GetTitle
        {
            get { return _gettitle; }
            set { _gettitle = value; }
        }
        private string _geturl;
        public string GetUrl
        {
            get { return _geturl; }
            set { _geturl = value; }
        }
        private DateTime _newscreated;
        public DateTime NewsCreated
        {
            get { return _newscreated; }
            set { _newscreated = value; }
        }
        #endregion
    }
}
