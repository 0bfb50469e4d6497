using System.Reflection;

namespace SiteAPI.Validations.Validators
{
    /// <summary>
    /// 处理数据内部的合法性验证，应该由1~n的具体验证器实现由其驱动
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// 验证所有具体字段，实体类的非法是一层一层深入的，也就是说：
        /// 如果某字段的实体类对象是非法的，那么就可以将其判断为非法
        /// 同时应该对里层的非法性进行自检
        /// 
        /// 这个方法可以用1~n的具体验证器来实现
        /// </summary>
        /// <param name="instance">实体类对象</param>
        /// <returns>合法 ？ true， false</returns>
        bool Valid(object instance);

        /// <summary>
        /// 初始化操作
        /// </summary>
        /// <param name="property">被标记的属性域</param>
        void Initialize(PropertyInfo property);

        /// <summary>
        /// 验证器出错信息
        /// </summary>
        string ErrorMessage { get; set; }

        /// <summary>
        /// The marked property handed to Initialize; expect it to be set only after Initialize has
        /// run.
        /// </summary>
        PropertyInfo Property { get; }

    }
}
