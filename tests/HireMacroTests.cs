// Naming macros as the command-line hire (App.processHireOprations) and the hire window resolve
// them: the macro definitions resource, MacroManager and the template the hire runs with.
using Xunit;

namespace SelvaTor.Tests
{
    public class HireMacroTests
    {
        [Fact]
        public void Macro_definitions_cover_the_hire_fields_the_window_and_command_line_look_up()
        {
            MacroManager macros = MacroManager.getInstance();
            macros.initMacroDefinitions(EmbededResourceLoader.loadResource("SelvaTor.Resources.macrofields.json"));
            Template template = new Template(TemplateType.HIRE) { Name = "Profiles" };
            template.addTemplateItem("EnvironmentConfig_AD_UserAccountFormat", "Active Directory", "%firstname(lower)[1]%%lastname(lower)%");
            template.addTemplateItem("UserConfig_AD_UserProfilePath", "Active Directory", @"\\srv\profiles\%samaccountname%");
            macros.clearMacroSourceValues();
            macros.addMacroSourceValue("firstname", "Anna");
            macros.addMacroSourceValue("lastname", "Smith");
            macros.TemplateToUse = template;
            try
            {
                // The window takes the profile path from this definition's value; the command line
                // computes its template mask and sets the AD property its name stands for.
                MacroDefinition profile = macros.getMacroDefinitionByFieldName("textBoxTemplate1ADUserProfilePath");
                Assert.Equal(AdUserProperty.profilePath, AdUserPropertyHelper.getAdUserPropertyByName(profile.Name));
                Assert.Equal(@"\\srv\profiles\asmith", macros.computeMacro(template.getTemplateItemValueAsString(profile.TemplateItemName)));
                MacroDefinition proxy = macros.getMacroDefinitionByFieldName("textBoxTemplate1UserProxyformat");
                Assert.Equal(AdUserProperty.proxyAddresses, AdUserPropertyHelper.getAdUserPropertyByName(proxy.Name));
                // The custom script argument's and the auto-provisioning username rule's "..." buttons
                // open the format window on their definitions.
                Assert.NotEmpty(macros.getMacroDefinitionByFieldName("textBoxTemplate1CustomScriptCustomArgument").FormatCandidateMap);
                Assert.NotEmpty(macros.getMacroDefinitionByFieldName("textboxUsernameRule").FormatCandidateMap);
                // A hire with a desk phone takes its Lync line URI from the line URI macro.
                MacroDefinition lineUri = macros.getMacroDefinitionByFieldName("textBoxTemplate1LineURI");
                macros.addMacroSourceValue("telephoneNumber", "15551234");
                Assert.Equal("tel:+15551234", macros.computeMacro(lineUri.DefaultFormatString));
            }
            finally
            {
                macros.TemplateToUse = null;
            }
        }
    }
}
