/*
 * Renders a MudBlazor dialog holding four titled Arabic text sections, building the render tree in
 * C# instead of Razor markup. BuildRenderTree opens the MudDialog and puts one scrollable MudPaper
 * in its DialogContent slot. It then fills that paper's ChildContent by calling RenderSection four
 * times, with sequence bases 10, 30, 50 and 70 and whitespace markup at 20, 40 and 60.
 * RenderSection is static and shares no state with the component. Each Open call is paired with a
 * CloseComponent in the same fragment, which the builder needs to produce a well-formed frame
 * tree.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace quranRCL.Shared
{
    /// <summary>
    /// No parameter or field affects what is rendered, so every render produces the same tree.
    /// </summary>
    public class DialogMushafDef : ComponentBase
    {
        [CascadingParameter]
        private IMudDialogInstance MudDialog { get; set; }       

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are literal constants so that the diffing step can match frames
            // from one render to the next. Computing them from runtime values such as loop
            // counters would break that matching.
            builder.OpenComponent<MudDialog>(0);
            builder.AddComponentParameter(1, "style", "max-width: 1024px;");
            // DialogContent is a RenderFragment slot of the dialog, so the builder passed to this
            // lambda writes into the frames of that fragment rather than into this component's top
            // level.
            builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudPaper>(3);
                content.AddComponentParameter(4, "Class", "pa-0 mx-2 my-4");
                content.AddComponentParameter(5, "Elevation", 0);
                content.AddComponentParameter(6, "Style", "overflow-y: auto;");
                // The fixed 80vh height combined with overflow-y auto makes the long list of
                // sections scroll inside the paper instead of stretching the dialog.
                content.AddComponentParameter(7, "Height", "80vh");
                content.AddAttribute(8, "ChildContent", (RenderFragment)(sections =>
                {
                    // The bases are 20 apart. At this level each RenderSection call uses only base
                    // through base+3, because higher offsets fall inside the section paper's own
                    // ChildContent fragment. So the separator at 20 sits after section 10's outer
                    // numbers 10–13.
                    RenderSection(sections, 10, "pa-2 ma-2", "1. التعريف بالمصحف المحمدي الرقمي", "pr-4",
                        "هذا المصحف الشريف من المصاحف المحمدية \n                الشريفة المختلفة والمتنوعة التي تعكس الجهود المولوية في خدمة القرءان الكريم ، وربط الأمة المغربية به،\n                 وهو ثمرة للمجهودات المتواصلة التي تبذلها هيئة الضياء للطباعة خدمةً لكتاب الله تعالى\n                 وتجسيدا لتلكم العناية المولوية، وهو مصحف رقمي يعتبر امتدادا للمصحف المحمدي الشريف بصيغة رقمية تواكب \n                التطور الملحوظ في المجال الرقمي، وتسدّ الحاجة الملحة للمصحف المحمدي الشريف إلكترونيا، \n                وهو مصحف رقن بالخط المغربي المبسوط الذي يعتبر أكثر الخطوط استعمالا في \n                 تخطيط المصاحف المغربية وكذا في معظم الألواح التعلمية والربعات، وهو على وفاق رواية ورش عن نافع من طريق الأزرق،\n                 وقد اعتمد في رسم هجائه وضبطه على ما عليه العمل عند السادة المغاربة، وفي الوقف على ما قيّده الإمام الهبطي \n                 وهو الوقف الذي اعتمده المغاربة وجرى به العمل عندهم في التلاوة وتخطيط المصاحف الشريفة والربعات، وكذلك في الألواح التعليمية،\n                 واعتمد في عدّ آيه على العدّ المدني الأخير وهو العدد المستعمل في المصاحف المغربية ومن لوازم كتابة المصاحف،\n                 وفيه أيضا موافقة للتجزئة المغربية في الأحزاب والأنصاف والأرباع والأثمان، وعلى وفاق مذهب الإمام مالك في عزائم السجدات ومواضعها .");
                    sections.AddMarkupContent(20, "\n        ");
                    RenderSection(sections, 30, "pa-2 mx-2 my-4", "2.المصحف المحمدي الرقمي من الفكرة إلى الإخراج", "pr-4",
                        "يأتي هذا المصحف الشريف في سياق العناية الكريمة التي يوليها مولانا أمير المؤمنين صاحب الجلالـة الملك محمد السادس نصره الله تعالى للقرآن الكريـم، وحـرصه الدائـم على \n                خدمته عبر مختلف الوسائل تخطيطا وتسجيلا ورقمنةً، وفكرة إخراج مصحف رقمي نابعة من المسؤولية التي تتحملها هيئة الضياء للطباعة تجسيدا لتلكم العناية المولوية، وهي فكرة تنشد مواكبة التطور الرقمي الملحوظ في كافة المجالات، وتسعى إلى رقمنة المصحف المحمدي الشريف بالخط المغربي المبسوط ليكون امتدادا رقميا للمكتوب والمطبوع منه ويكون طبق الأصل له في رسمه وضبطه وعدد آياته ومواضع وقفه وكذا السجدات وفي تخطيطه. وقد تتبع السادة العلماء أعضاء الهيئة العلمية بالمؤسسة جميع مراحل إعداد وإخراج هذا المصحف الشريف ، وحرصوا على أن يخرج \n                هذا المصحف الشريف سليما في رسمه وضبطه، وموافقا لوقف الإمام الهبطي وللعدّ المدني الأخير، وقد تظافرت الجهود أيضا  في أن يكون سليما من الناحية الفنية والتقنية، وأن يكون من أحدث البرامج الإلكترونية التي تمّ تطويرها لخدمة القرآن الكريم من خلال اشتماله على مجموعة من الميزات والخصائص.\n            ");
                    sections.AddMarkupContent(40, "\n        ");
                    // This body and the next contain <br> tags. RenderSection adds body text as
                    // markup, so the browser renders them as line breaks, not literal text.
                    RenderSection(sections, 50, "pa-2 mx-2 my-4", "3.الأسباب والأهداف", "pa-2",
                        "\n                     -  الحاجة الشديدة إلى نشر المصحف المحمدي الشريف رقميا؛ <br>                \n                     -   دعم الأجهزة المتنوعة بمادة رقمية مشتملة على المصحف المحمدي الشريف على وفاق ما عليه المغاربة في الرواية والرسم والضبط والوقف وعدد الآي ومواضع السجدات؛<br>\n                     -   نشر المصحف المحمدي الشريف عبر مختلف المنصات والمواقع والحرص على وصوله إلى قاعدة عريضة من المستفيدين؛ <br>\n                     -   تقديم ميزات وخصائص البحث المتقدمة مما يدعم البحث العلمي في الدراسات القرءانية، وفي البحث العلمي بشكل عام؛ <br>\n                     -   إتاحة الفرصة أمام الباحثين في الدراسات القرءانية والباحثين بشكل عام، وكذا الأساتذة ودور النشر للاستفادة من هذا المصحف الشريف من خلال خاصية البحث و النسخ؛ <br>\n                     -   الحرص على نقل المصحف المحمدي من مجال الطباعة الورقية المحدودة إلى المجال الرقمي الفسيح؛ <br>");
                    sections.AddMarkupContent(60, "\n        ");
                    RenderSection(sections, 70, "pa-2 mx-2 my-4", "4. خصائص هذا المصحف الشريف", "pa-2",
                        "\n\n                     -   أنه رقن بالخط المغربي المبسوط وهو الخط المستعمل في تخطيط أكثر المصاحف المغربية والألواح والربعات؛<br>\n                     -   اعتمد في رسم هجائه وضبطه على ما عليه العمل عند السادة المغاربة ، واعتمد في وقفه على ما قيّده الإمام الهبطي وفي عدّ آيه على العدّ المدني الأخير؛<br>\n                     -   هذا المصحف الشريف برواية ورش عن نافع من طريق الأزرق؛<br>\n                     -   فيه محاكاة للمصحف المحمدي الشريف في رسمه و ضبطه وعدّ آياته ومواضع وقفه و السجدات وفي تخطيطه؛<br>\n                     -   أول مصحف محمدي رقمي بالخط المغربي المبسوط فيه خاصية البحث و النسخ؛<br>\n                     -   فيه توسعة لدائرة نشر المصحف الشريف عبر منصة رقمية متاحة للعموم؛<br>\n                     -   يستطيع الباحث بواسطة خاصية البحث أن يقوم بالبحث على مفردات مخصوصة وجمع نظائرها في القرءان الكريم؛<br>\n                     -   يوفر هذا التطبيق للأساتذة والطلبة الباحثين والمتصفحين أدوات وتقنيات متطورة تسهل البحث والتعامل مع النص القرآني؛<br>");
                }));
                // Closes the MudPaper opened at sequence 3 before the DialogContent fragment ends.
                // The MudDialog itself is closed only after that fragment has been attached as its
                // attribute.
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits one section as a MudPaper with elevation 4, holding an h6 heading in the Info
        /// colour, a body1 text with the given class, and two trailing line breaks. Offsets run
        /// from sequence to sequence+15. For example, base 30 uses 30–33 in the caller's builder
        /// and 34–45 inside the paper's ChildContent fragment, with 38 nested one level deeper in
        /// the heading's own fragment.
        /// </summary>
        private static void RenderSection(RenderTreeBuilder builder, int sequence, string paperClass, string title, string textClass, string text)
        {
            builder.OpenComponent<MudPaper>(sequence);
            builder.AddComponentParameter(sequence + 1, "Class", paperClass);
            builder.AddComponentParameter(sequence + 2, "Elevation", 4);
            builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(section =>
            {
                section.OpenComponent<MudText>(sequence + 4);
                section.AddComponentParameter(sequence + 5, "Typo", Typo.h6);
                section.AddComponentParameter(sequence + 6, "Color", Color.Info);
                // The title is added as raw markup, so any HTML in it is interpreted rather than
                // escaped. All four callers pass fixed string literals.
                section.AddAttribute(sequence + 7, "ChildContent", (RenderFragment)(heading => heading.AddMarkupContent(sequence + 8, title)));
                section.CloseComponent();
                section.AddMarkupContent(sequence + 9, "\n            ");
                section.OpenComponent<MudText>(sequence + 10);
                section.AddComponentParameter(sequence + 11, "Typo", Typo.body1);
                section.AddComponentParameter(sequence + 12, "Class", textClass);
                // The body is added as markup for the same reason as the title, so embedded <br>
                // tags in the list-style sections take effect.
                section.AddAttribute(sequence + 13, "ChildContent", (RenderFragment)(body => body.AddMarkupContent(sequence + 14, text)));
                section.CloseComponent();
                // These breaks add vertical space below the body inside the paper, on top of the
                // spacing from the paper's own margin class.
                section.AddMarkupContent(sequence + 15, "\n            <br><br>");
            }));
            builder.CloseComponent();
        }
    }
}
